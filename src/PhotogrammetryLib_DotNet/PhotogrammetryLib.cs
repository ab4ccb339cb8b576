/*
 * Converts between image and object coordinates for a camera described by a 3x3 rotation and a 3x1
 * translation, using MatrixHelper for every matrix step. The camera centre is recovered as -R^T·t,
 * computed the same way by CamPosition and both Single_Triangulate methods.
 * Single_Triangulate_ObjXY follows the image ray down to a given object Z.
 * Single_Triangulate_ImgXY projects an object point back to image coordinates, so the two are
 * inverses for the same focal length, principal point, rcv and t. TransPoint applies a scaled
 * rotation to one point and then subtracts a translation.
 */
namespace PhotogrammetryLib_DotNet
{
    public class PhotogrammetryLib
    {
        /// <summary>
        /// 摄影测量坐标系下的r矩阵转换为相机坐标系下的r矩阵
        /// </summary>
        /// <param name="Rph">摄影测量坐标系下的r矩阵</param>
        /// <param name="Rcv">输出的相机坐标系下的r矩阵</param>
        public static void Rph2Rcv(double[,] Rph, ref double[,] Rcv)
        {
            // Conversion in either direction is a transpose, since the inverse of a rotation
            // equals its transpose.
            Rcv = MatrixHelper.Transpose(Rph);
        }

        /// <summary>
        /// 相机坐标系下的r矩阵转换为摄影测量坐标系下的r矩阵
        /// </summary>
        /// <param name="Rcv">相机坐标下的r矩阵</param>
        /// <param name="Rph">输出的摄影测量坐标系下的r矩阵</param>
        public static void Rcv2Rph(double[,] Rcv, ref double[,] Rph)
        {
            Rph = MatrixHelper.Transpose(Rcv);
        }

        /// <summary>
        /// 计算相机的物方空间坐标
        /// </summary>
        /// <param name="Rcv">相机坐标系下的r矩阵</param>
        /// <param name="T">t矩阵</param>
        /// <param name="Xs">输出X</param>
        /// <param name="Ys">输出Y</param>
        /// <param name="Zs">输出Z</param>
        public static void CamPosition(double[,] Rcv, double[,] T, ref double Xs, ref double Ys, ref double Zs)
        {
            // The camera centre is C = -R^T·t, read from the three rows of the 3x1 result; Rcv
            // must be 3x3 and T 3x1.
            double[,] res = MatrixHelper.Mult(MatrixHelper.Negative(MatrixHelper.Transpose(Rcv)), T);
            Xs = res[0, 0];
            Ys = res[1, 0];
            Zs = res[2, 0];
        }

        public static void Single_Triangulate_ObjXY(double focal, double principal_x, double principal_y, double[,] rcv, double[,] t, 
            double img_x, double img_y, 
            double obj_z, ref double obj_x, ref double obj_y)
        {
            double[,] rvc = MatrixHelper.Transpose(rcv);//Rj-1=Rj^T
            double x, y;
            double[,] xyz = MatrixHelper.Mult(MatrixHelper.Negative(MatrixHelper.Transpose(rcv)), t);
            double Xs, Ys, dZ;
            Xs = xyz[0, 0]; Ys = xyz[1, 0];
            x = img_x - principal_x; y = img_y - principal_y;
            dZ = obj_z - xyz[2, 0];
            // Rotates the image vector (x, y, -focal) into object axes. The ray from the camera
            // centre reaches height obj_z once the vector is scaled by dZ / N1.
            double L1 = rvc[0, 0] * x + rvc[0, 1] * y - rvc[0, 2] * focal;
            double M1 = rvc[1, 0] * x + rvc[1, 1] * y - rvc[1, 2] * focal;
            double N1 = rvc[2, 0] * x + rvc[2, 1] * y - rvc[2, 2] * focal;
            obj_x = L1 * dZ / N1 + Xs;
            obj_y = M1 * dZ / N1 + Ys;
        }

        public static void Single_Triangulate_ImgXY(double focal, double px, double py, double[,] rcv, double[,] t, 
            double obj_x, double obj_y, double obj_z, 
            ref double img_x, ref double img_y)
        {
            double[,] rvc = MatrixHelper.Transpose(rcv);//Rj-1=Rj^T
            double dX, dY;
            double[,] xyz = MatrixHelper.Mult(MatrixHelper.Negative(MatrixHelper.Transpose(rcv)), t);
            double Xs, Ys, dZ;
            Xs = xyz[0, 0]; Ys = xyz[1, 0];
            dX = obj_x - Xs; dY = obj_y - Ys;
            dZ = obj_z - xyz[2, 0];
            // Rotates the offset from the camera centre into camera axes. Dividing by the depth
            // component n3 and multiplying by -focal gives the image offsets, which matches the
            // vector (x, y, -focal) used by Single_Triangulate_ObjXY.
            double l3 = rvc[0, 0] * dX + rvc[1, 0] * dY + rvc[2, 0] * dZ;
            double m3 = rvc[0, 1] * dX + rvc[1, 1] * dY + rvc[2, 1] * dZ;
            double n3 = rvc[0, 2] * dX + rvc[1, 2] * dY + rvc[2, 2] * dZ;

            img_x = -(l3 * focal / n3) + px;
            img_y = -(m3 * focal / n3) + py;
        }

        public static void TransPoint(double in_X, double in_Y, double in_Z,
            double[,] trans_R, double[,] trans_T, double scale,
            ref double out_X, ref double out_Y, ref double out_Z)
        {
            double[,] objMat = new double[3, 1];
            objMat[0, 0] = in_X;
            objMat[1, 0] = in_Y;
            objMat[2, 0] = in_Z;
            // Computes scale·R·p - T. The scalar Mult overload scales the freshly built product in
            // place, so trans_R is unchanged.
            double[,] res = MatrixHelper.Sub(MatrixHelper.Mult(MatrixHelper.Mult(trans_R, objMat), scale), trans_T);
            out_X = res[0, 0];
            out_Y = res[1, 0];
            out_Z = res[2, 0];
        }
    }
}
