/*
 * Holds one static flag shared for the process lifetime and never persisted.
 */
namespace UserData
{
    public class UnityAdsTempData
    {
        public static bool OnPlayAds = false;
    }
}
