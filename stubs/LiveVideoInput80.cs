// Stand-in: a camera is a device that these machines lack. This class only keeps the state that
// the program's Live Video mode sets; it captures nothing.
namespace LiveVideoInput80
{
    public class LiveVideoInput
    {
        private bool initialized;
        private bool attached;

        public bool initialization()
        {
            initialized = true;
            return true;
        }

        public bool attach()
        {
            attached = initialized;
            return attached;
        }

        public bool detach()
        {
            attached = false;
            return true;
        }
    }
}
