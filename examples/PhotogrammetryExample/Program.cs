/*
 * Exercises the photogrammetry library with one camera, a rotation of 0.1 radians about Z plus a
 * translation, and prints each result. It first prints the camera position found from the rotation
 * and translation. It then projects the object point (10, 20, -50) into image coordinates using
 * the focal length and principal point. Finally it maps that image point back to object X and Y at
 * the same height Z = -50.
 */
using System;
using PhotogrammetryLib_DotNet;

namespace PhotogrammetryExample
{
    class Program
    {
        static void Main(string[] args)
        {
            // 相机：焦距、像主点、绕Z轴旋转0.1弧度的r矩阵、t矩阵
            double focal = 100, px = 5, py = 7;
            double c = Math.Cos(0.1), s = Math.Sin(0.1);
            double[,] rcv = { { c, -s, 0 }, { s, c, 0 }, { 0, 0, 1 } };
            double[,] t = { { 1 }, { 2 }, { 3 } };

            double Xs = 0, Ys = 0, Zs = 0;
            PhotogrammetryLib.CamPosition(rcv, t, ref Xs, ref Ys, ref Zs);
            Console.WriteLine("Camera position: ({0:F4}, {1:F4}, {2:F4})", Xs, Ys, Zs);

            double img_x = 0, img_y = 0;
            PhotogrammetryLib.Single_Triangulate_ImgXY(focal, px, py, rcv, t, 10, 20, -50, ref img_x, ref img_y);
            Console.WriteLine("Image point of (10, 20, -50): ({0:F4}, {1:F4})", img_x, img_y);

            double obj_x = 0, obj_y = 0;
            // Feeding back the projected image point with the Z it came from should return about
            // (10, 20), the same round trip the library tests check.
            PhotogrammetryLib.Single_Triangulate_ObjXY(focal, px, py, rcv, t, img_x, img_y, -50, ref obj_x, ref obj_y);
            Console.WriteLine("Object point at Z = -50: ({0:F4}, {1:F4})", obj_x, obj_y);
        }
    }
}
