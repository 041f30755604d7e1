namespace BrileRa.Helper
{
    /// <summary>
    /// Plain stand-in for the advertising service that tells whether an advertised module update
    /// is offered. No such service is reached: none is ever offered, so the book module stays
    /// hidden until the camera reports auto focus.
    /// </summary>
    public static class AdvertiseHelper
    {
        public static bool CheckAdvertiseUpdate()
        {
            return false;
        }
    }
}
