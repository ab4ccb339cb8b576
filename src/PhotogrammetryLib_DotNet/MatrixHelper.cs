/*
 * Provides dense matrix arithmetic on rectangular double[,] arrays, with dimension 0 as rows and
 * dimension 1 as columns. All methods are static and share no state. Most allocate a new result,
 * but the scalar Mult overload writes into its argument. A shape mismatch is reported by a null
 * return rather than an exception, and Determinant returns 0 for a non-square input. Inverse and
 * Determinant both copy the input and run Gaussian elimination with partial pivoting, taking as
 * pivot the row with the largest absolute value in the current column.
 */
using System;

namespace PhotogrammetryLib_DotNet
{
    public class MatrixHelper
    {
        /// <summary>
        /// 矩阵相乘A*B
        /// </summary>
        /// <param name="A">左矩阵</param>
        /// <param name="B">右矩阵</param>
        /// <returns>A*B</returns>
        public static double[,] Mult(double[,] A, double[,] B)
        {
            int i, j, k;
            double temp;
            int A_Row = A.GetLength(0);
            int A_Column = A.GetLength(1);
            int B_Row = B.GetLength(0);
            int B_Column = B.GetLength(1);

            // The inner dimensions must agree. For a 2x3 A and a 3x1 B, A_Column equals B_Row, so
            // C becomes 2x1; two 2x3 inputs return null here.
            if (A_Column != B_Row)
                return null;

            double[,] C = new double[A_Row, B_Column];

            for (i = 0; i < A_Row; i++)
            {
                for (j = 0; j < B_Column; j++)
                {
                    temp = 0;
                    // Accumulates the dot product of row i of A with column j of B.
                    for (k = 0; k < A_Column; k++)
                    {
                        temp = A[i, k] * B[k, j] + temp;
                    }
                    C[i, j] = temp;
                }
            }

            return C;
        }

        /// <summary>
        /// 矩阵数乘A*B
        /// </summary>
        /// <param name="A">左矩阵</param>
        /// <param name="B">右矩阵</param>
        /// <returns>A*B</returns>
        public static double[,] Mult(double[,] A, double B)
        {
            int i, j;
            int A_Row = A.GetLength(0);
            int A_Column = A.GetLength(1);

            // Scales A in place and returns the same array, so the caller's matrix is changed; a
            // caller that still needs the original must pass a copy.
            for (i = 0; i < A_Row; i++)
            {
                for (j = 0; j < A_Column; j++)
                {
                    A[i, j] = A[i, j] * B;
                }
            }

            return A;
        }

        /// <summary>
        /// 矩阵加法A+B
        /// </summary>
        /// <param name="A">矩阵A</param>
        /// <param name="B">矩阵B</param>
        /// <returns>A+B</returns>
        public static double[,] Plus(double[,] A, double[,] B)
        {
            int i, j;
            int A_Row = A.GetLength(0);
            int A_Column = A.GetLength(1);
            int B_Row = B.GetLength(0);
            int B_Column = B.GetLength(1);

            // Only equal shapes are added element by element; a mismatch in either rows or columns
            // yields null.
            if (A_Row == B_Row && A_Column == B_Column)
            {
                double[,] C = new double[A_Row, A_Column];
                for (i = 0; i < A_Row; i++)
                {
                    for (j = 0; j < A_Column; j++)
                    {
                        C[i, j] = A[i, j] + B[i, j];
                    }
                }
                return C;
            }
            return null;
        }

        /// <summary>
        /// 矩阵减法A-B
        /// </summary>
        /// <param name="A">矩阵A</param>
        /// <param name="B">矩阵B</param>
        /// <returns>A-B</returns>
        public static double[,] Sub(double[,] A, double[,] B)
        {
            int i, j;
            int A_Row = A.GetLength(0);
            int A_Column = A.GetLength(1);
            int B_Row = B.GetLength(0);
            int B_Column = B.GetLength(1);

            // Follows the same shape rule as Plus: any mismatch returns null.
            if (A_Row == B_Row && A_Column == B_Column)
            {
                double[,] C = new double[A_Row, A_Column];
                for (i = 0; i < A_Row; i++)
                {
                    for (j = 0; j < A_Column; j++)
                    {
                        C[i, j] = A[i, j] - B[i, j];
                    }
                }
                return C;
            }
            return null;
        }

        /// <summary>
        /// 矩阵求相反矩阵
        /// </summary>
        /// <param name="A">矩阵A</param>
        /// <returns>-A</returns>
        public static double[,] Negative(double[,] A)
        {
            int i, j;
            int A_Row = A.GetLength(0);
            int A_Column = A.GetLength(1);
            // Writes into a new matrix, so A is left unchanged, unlike the scalar Mult.
            double[,] B = new double[A_Row, A_Column];
            for (i = 0; i < A_Row; i++)
            {
                for (j = 0; j < A_Column; j++)
                {
                    B[i, j] = -A[i, j];
                }
            }
            return B;
        }

        /// <summary>
        /// 矩阵转置运算
        /// </summary>
        public static double[,] Transpose(double[,] A)
        {
            int i, j;

            int A_Row = A.GetLength(0);
            int A_Column = A.GetLength(1);

            // An m-by-n input gives an n-by-m result; for example, a 2x3 becomes 3x2, with B[j,i]
            // taken from A[i,j].
            double[,] B = new double[A_Column, A_Row];
            for (i = 0; i < A_Row; i++)
            {
                for (j = 0; j < A_Column; j++)
                {
                    B[j, i] = A[i, j];
                }
            }

            return B;
        }

        /// <summary>
        /// 求矩阵的逆矩阵
        /// </summary>
        /// <param name="A">矩阵A</param>
        /// <returns>A^-1</returns>
        public static double[,] Inverse(double[,] A)
        {
            int n = A.GetLength(0);

            if (n != A.GetLength(1))
                return null;

            int i, j, k;
            double[,] X = new double[n, 2 * n];
            for (i = 0; i < n; i++)
                for (j = 0; j < n; j++)
                    X[i, j] = A[i, j];
            for (i = 0; i < n; i++)
                X[i, n + i] = 1;
            for (i = 0; i < n; i++)
            {
                double Xmax = System.Math.Abs(X[i, i]), temp;
                int Xmax_Row = i;
                // Partial pivoting picks the row at or below i with the largest |X[j,i]|. Because
                // the comparison is strict, the earlier row wins on a tie.
                for (j = i + 1; j < n; j++)
                    if (Xmax < System.Math.Abs(X[j, i]))
                    {
                        Xmax = System.Math.Abs(X[j, i]);
                        Xmax_Row = j;
                    }
                // Columns left of i are already zero in both rows, so the swap starts at column i.
                if (Xmax_Row != i)
                    for (j = i; j < 2 * n; j++)
                    {
                        temp = X[i, j];
                        X[i, j] = X[Xmax_Row, j];
                        X[Xmax_Row, j] = temp;
                    }
                // Normalises the pivot row so the diagonal becomes 1. A zero pivot after pivoting
                // means the whole column from row i down is zero, so the matrix is singular: a
                // message is printed and null is returned.
                if (X[i, i] != 1)
                {
                    temp = X[i, i];
                    if (temp == 0)
                    {
                        System.Console.WriteLine("求逆错误！矩阵奇异，返回null！");
                        return null;
                    }
                    // The diagonal is assigned directly rather than divided, so it is exactly 1,
                    // and the loop below starts at i + 1.
                    X[i, i] = 1;
                    for (j = i + 1; j < 2 * n; j++)
                        X[i, j] = X[i, j] / temp;
                }
                double mult;
                // Eliminates column i from every row below. Since X[i,i] is 1, subtracting mult
                // times row i zeroes X[k,i].
                for (k = i + 1; k < n; k++)
                {
                    mult = X[k, i];
                    for (j = i; j < 2 * n; j++)
                        X[k, j] = X[k, j] - X[i, j] * mult;
                }
            }
            for (i = n - 1; i > 0; i--)
            {
                double mult;
                for (k = i - 1; k > -1; k--)
                {
                    mult = X[k, i];
                    for (j = k + 1; j < 2 * n; j++)
                        X[k, j] = X[k, j] - X[i, j] * mult;
                }
            }

            // For example, A = [[2,0],[0,4]] normalises to rows [1,0|0.5,0] and [0,1|0,0.25], so B
            // = [[0.5,0],[0.25 placed at 1,1]], i.e. [[0.5,0],[0,0.25]].
            double[,] B = new double[n, n];
            for (i = 0; i < n; i++)
                for (j = 0; j < n; j++)
                    B[i, j] = X[i, j + n];
            return B;
        }

        /// <summary>
        /// 计算矩阵A的行列式
        /// </summary>
        /// <param name="A">矩阵A</param>
        /// <returns>|A|</returns>
        public static double Determinant(double[,] A)
        {
            int i, j, k;
            int A_Row = A.GetLength(0);
            if (A_Row != A.GetLength(1))
                return 0;
            // Works on a copy so that the elimination does not modify A.
            double[,] X = new double[A_Row, A_Row];
            for (i = 0; i < A_Row; i++)
                for (j = 0; j < A_Row; j++)
                    X[i, j] = A[i, j];
            double M = 1;
            for (i = 0; i < A_Row; i++)
            {
                double Xmax = System.Math.Abs(X[i, i]);
                int Xmax_Row = i;
                for (j = i + 1; j < A_Row; j++)
                    if (Xmax < System.Math.Abs(X[j, i]))
                    {
                        Xmax = System.Math.Abs(X[j, i]);
                        Xmax_Row = j;
                    }
                // A zero largest entry means column i is zero from row i down, so the determinant
                // is 0.
                if (Xmax == 0)
                    return 0;
                // Each row swap flips the sign of the determinant. M carries that sign until the
                // diagonal product is folded in.
                if (Xmax_Row != i)
                    M = -M;
                // This runs even when Xmax_Row equals i; in that case each element is swapped with
                // itself.
                for (j = i; j < A_Row; j++)
                {
                    double temp = X[i, j];
                    X[i, j] = X[Xmax_Row, j];
                    X[Xmax_Row, j] = temp;
                }
                double mult;
                for (k = i + 1; k < A_Row; k++)
                {
                    // Unlike Inverse, the pivot row is not normalised, so the factor is divided by
                    // X[i,i] here. This leaves an upper triangle whose diagonal product equals the
                    // determinant up to sign.
                    mult = X[k, i];
                    for (j = i; j < A_Row; j++)
                        X[k, j] = X[k, j] - X[i, j] * mult / X[i, i];
                }
            }
            // For example, [[0,2],[3,4]] swaps rows (M = -1) to [[3,4],[0,2]], and elimination
            // then changes nothing. M = 3 * 2 * -1 = -6, which equals 0*4 - 2*3.
            for (i = 0; i < A_Row; i++)
                M = X[i, i] * M;
            return M;
        }

        /// <summary>
        /// 矩阵行合并，上下
        /// </summary>
        /// <param name="LMat">上矩阵</param>
        /// <param name="RMat">下矩阵</param>
        /// <returns>合并矩阵</returns>
        public static double[,] RowMerge(double[,] LMat, double[,] RMat)
        {
            int i, j;
            int LRow = LMat.GetLength(0);
            int LColumn = LMat.GetLength(1);
            int RRow = RMat.GetLength(0);
            int RColumn = RMat.GetLength(1);
            // Stacking needs equal column counts. A 2x3 over a 1x3 gives a 3x3, with RMat's rows
            // starting at index LRow.
            if (LColumn != RColumn)
                return null;
            double[,] res = new double[LRow + RRow, LColumn];
            for (j = 0; j < LColumn; j++)
                for (i = 0; i < LRow; i++)
                    res[i, j] = LMat[i, j];
            for (j = 0; j < RColumn; j++)
                for (i = 0; i < RRow; i++)
                    res[i + LRow, j] = RMat[i, j];
            return res;
        }

        /// <summary>
        /// 矩阵列合并，左右
        /// </summary>
        /// <param name="LMat">左矩阵</param>
        /// <param name="RMat">右矩阵</param>
        /// <returns>合并矩阵</returns>
        public static double[,] ColumnMerge(double[,] LMat, double[,] RMat)
        {
            int i, j;
            int LRow = LMat.GetLength(0);
            int LColumn = LMat.GetLength(1);
            int RRow = RMat.GetLength(0);
            int RColumn = RMat.GetLength(1);
            // Side-by-side joining needs equal row counts. RMat's columns are placed after the
            // first LColumn columns, so a 3x2 and a 3x1 give a 3x3.
            if (LRow != RRow)
                return null;
            double[,] res = new double[LRow, LColumn + RColumn];
            for (j = 0; j < LColumn; j++)
                for (i = 0; i < LRow; i++)
                    res[i, j] = LMat[i, j];
            for (j = 0; j < RColumn; j++)
                for (i = 0; i < RRow; i++)
                    res[i, j + LColumn] = RMat[i, j];
            return res;
        }
    }
}
