/*
 * Declares the callbacks a reader reports through (values, SEM availability, configuration,
 * progress, end of a special action) and the Geraet enum, with NONE for no device.
 */
using System.Collections.Generic;
using EnergyMonitoringApp;

namespace EMCore
{
    public interface IAuslesenCallback
    {
        void displayValues(Dictionary<string, string> werte);
        void semAvailabilityChanged(AuslesenSem.AnzeigeStatus status);
        void displayConfiguration(Dictionary<string, string> werte);
        void progressChanged(int progress);
        void afterSpecialAction();
    }
}
namespace EnergyMonitoringApp
{
    public enum Geraet
    {
        NONE,
        SEM16,
        SEM16PLUS
    }
}
