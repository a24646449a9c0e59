/*
 * Converts between degrees and radians by the factor π/180; for example, 180 degrees gives π and π
 * gives 180.
 */
namespace OBVOZO.ElraVo
{
    public static class UtilMath
    {
        //ラジアン変換
        public static double ToRadian(double angle)
        {
            return (angle) * System.Math.PI / 180;
        }

        //角度変換
        public static double ToAngle(double radian)
        {
            return (radian) * 180 / System.Math.PI;
        }
    }
}
