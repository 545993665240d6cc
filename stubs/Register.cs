// Stand-in (outside code) for PowerCam.Register, the maker's licence/expiry check. The check
// stays in force: it always answers -1 (expired), and nothing sets it otherwise.
namespace PowerCam
{
    public class Register
    {
        private const int Expired = -1;

        public static int CheckExpireDate()
        {
            return Expired;
        }
    }
}
