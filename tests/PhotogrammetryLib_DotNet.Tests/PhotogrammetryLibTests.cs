/*
 * Tests the photogrammetry functions against one rotation of 90 degrees about Z and one
 * translation (1, 2, 3), with expected values worked out by hand. Results come back through ref
 * parameters and are compared to 9 decimal places. The projection test feeds its own image output
 * back in to check the round trip.
 */
using Xunit;
using static PhotogrammetryLib_DotNet.Tests.MatrixHelperTests;

namespace PhotogrammetryLib_DotNet.Tests
{
    public class PhotogrammetryLibTests
    {
        // 绕Z轴旋转90度的r矩阵
        static readonly double[,] R = { { 0, -1, 0 }, { 1, 0, 0 }, { 0, 0, 1 } };
        static readonly double[,] T = { { 1 }, { 2 }, { 3 } };

        [Fact]
        public void Rph2Rcv_Rcv2Rph_AreTransposes()
        {
            double[,] rcv = null, rph = null;
            PhotogrammetryLib.Rph2Rcv(R, ref rcv);
            // The expected matrix is the transpose of R, and converting back must restore R.
            AssertMatrix(new double[,] { { 0, 1, 0 }, { -1, 0, 0 }, { 0, 0, 1 } }, rcv);
            PhotogrammetryLib.Rcv2Rph(rcv, ref rph);
            AssertMatrix(R, rph);
        }

        [Fact]
        public void CamPosition_IsMinusRTransposeT()
        {
            double Xs = 0, Ys = 0, Zs = 0;
            // The transpose of R times T is (2, -1, 3), and negating it gives (-2, 1, -3).
            PhotogrammetryLib.CamPosition(R, T, ref Xs, ref Ys, ref Zs);
            Assert.Equal(-2, Xs, 9);
            Assert.Equal(1, Ys, 9);
            Assert.Equal(-3, Zs, 9);
        }

        [Fact]
        public void Triangulate_ImgXY_ObjXY_RoundTrip_WithPrincipalPoint()
        {
            // 相机坐标 R*X+T = (-19, 12, -47)，x = -f*Xc/Zc + px
            double img_x = 0, img_y = 0;
            PhotogrammetryLib.Single_Triangulate_ImgXY(100, 5, 7, R, T, 10, 20, -50, ref img_x, ref img_y);
            Assert.Equal(-1900.0 / 47 + 5, img_x, 9);
            Assert.Equal(1200.0 / 47 + 7, img_y, 9);

            double obj_x = 0, obj_y = 0;
            // Using Z = -50, the same height that was projected, must recover the original X and
            // Y.
            PhotogrammetryLib.Single_Triangulate_ObjXY(100, 5, 7, R, T, img_x, img_y, -50, ref obj_x, ref obj_y);
            Assert.Equal(10, obj_x, 9);
            Assert.Equal(20, obj_y, 9);
        }

        [Fact]
        public void TransPoint_ScaleRotateThenSubtractT()
        {
            double x = 0, y = 0, z = 0;
            // R maps (1, 0, 4) to (0, 1, 4), scaling by 2 gives (0, 2, 8), and subtracting T gives
            // (-1, 0, 5).
            PhotogrammetryLib.TransPoint(1, 0, 4, R, T, 2, ref x, ref y, ref z);
            Assert.Equal(-1, x, 9);
            Assert.Equal(0, y, 9);
            Assert.Equal(5, z, 9);
        }
    }
}
