/*
 * Operations for listing devices, opening and closing one, and reading its profile.
 */
using System;
using System.Collections.Generic;

namespace SemProtocol
{
    public interface ISemAction
    {
        void connect(String serialNumber);
        void disconnect();
        List<byte> requestProfile();
        String[] getSerialNumbers();
    }
}
