using System.Windows;

namespace TortaVik.USB
{
    public class ClassUSBListener
    {
        public ClassUSBListener(Window owner)
        {
        }

        public void StartListen()
        {
        }
    }
}
