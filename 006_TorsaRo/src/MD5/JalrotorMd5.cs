using JalrotorStringLib;

namespace TorsaRo.MD5
{
    public static class JalrotorMd5
    {
        public static string GetMd5HashAsHex(string clear)
        {
            return JalrotorStringFunc.GetMd5Hash(clear);
        }
    }
}
