/*
 * Opens the SEM at the given index of the reader's device list, checks it, and then exposes the
 * detected Geraet, or NONE without a reader.
 */
using EnergyMonitoringApp;

namespace EMCore
{
    public class DeviceInformation
    {
        private AuslesenSem sem;
        
        public DeviceInformation()
        {
            this.sem = new AuslesenSem();
        }

        public void Auslesen(int number)
        {
            sem.oeffneSem(sem.getDeviceList()[number]);
            sem.CheckDevice();
        }

        public Geraet Geraet
        {
            get { return ((sem != null) ? sem.Geraet : Geraet.NONE); }
        }
    }
}
