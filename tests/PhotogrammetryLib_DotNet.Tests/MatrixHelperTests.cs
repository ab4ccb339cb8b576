/*
 * Unit tests for the matrix helpers, which return null or 0 instead of throwing when shapes don't
 * fit. Each test compares results through AssertMatrix, which checks shape first and then every
 * element to 9 decimal places. Inverse and determinant share one fixed 3x3 matrix that has zero in
 * the top-left corner, so they are tested with a row swap.
 */
using Xunit;

namespace PhotogrammetryLib_DotNet.Tests
{
    public class MatrixHelperTests
    {
        /// <summary>
        /// 比较矩阵的形状和各元素
        /// </summary>
        internal static void AssertMatrix(double[,] expected, double[,] actual)
        {
            // The shape checks run before the loop, so a result of the wrong size fails as a clean
            // assertion and never as an index error.
            Assert.NotNull(actual);
            Assert.Equal(expected.GetLength(0), actual.GetLength(0));
            Assert.Equal(expected.GetLength(1), actual.GetLength(1));
            for (int i = 0; i < expected.GetLength(0); i++)
                for (int j = 0; j < expected.GetLength(1); j++)
                    Assert.Equal(expected[i, j], actual[i, j], 9);
        }

        // 需要换行主元的3x3矩阵，|A| = -7
        static readonly double[,] Pivot = { { 0, 2, 1 }, { 1, 0, 3 }, { 0, 1, 4 } };

        [Fact]
        public void Mult_MatrixAndScalar()
        {
            double[,] A = { { 1, 2, 3 }, { 4, 5, 6 } };
            double[,] B = { { 7, 8 }, { 9, 10 }, { 11, 12 } };
            AssertMatrix(new double[,] { { 58, 64 }, { 139, 154 } }, MatrixHelper.Mult(A, B));
            // A 2x3 matrix times a 2x3 matrix has inner sizes 3 and 2, which don't match, so Mult
            // returns null.
            Assert.Null(MatrixHelper.Mult(A, A));
            AssertMatrix(new double[,] { { 2, 4, 6 }, { 8, 10, 12 } }, MatrixHelper.Mult(A, 2));
        }

        [Fact]
        public void Plus_Sub_Negative()
        {
            double[,] A = { { 1, 2 }, { 3, 4 } };
            double[,] B = { { 5, 7 }, { 11, 13 } };
            AssertMatrix(new double[,] { { 6, 9 }, { 14, 17 } }, MatrixHelper.Plus(A, B));
            AssertMatrix(new double[,] { { -4, -5 }, { -8, -9 } }, MatrixHelper.Sub(A, B));
            AssertMatrix(new double[,] { { -1, -2 }, { -3, -4 } }, MatrixHelper.Negative(A));
            double[,] row = { { 1, 2 } };
            // A 2x2 matrix and a 1x2 row differ in shape, so both element-wise operations return
            // null.
            Assert.Null(MatrixHelper.Plus(A, row));
            Assert.Null(MatrixHelper.Sub(A, row));
        }

        [Fact]
        public void Transpose_NonSquare()
        {
            double[,] A = { { 1, 2, 3 }, { 4, 5, 6 } };
            AssertMatrix(new double[,] { { 1, 4 }, { 2, 5 }, { 3, 6 } }, MatrixHelper.Transpose(A));
        }

        [Fact]
        public void Inverse_WithRowSwap()
        {
            double[,] identity = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
            // Checking that Pivot times its inverse gives the identity avoids writing out the
            // fractional inverse entries.
            AssertMatrix(identity, MatrixHelper.Mult(Pivot, MatrixHelper.Inverse(Pivot)));
            // A non-square matrix gives null, and so does the singular matrix, whose second row is
            // twice its first.
            Assert.Null(MatrixHelper.Inverse(new double[2, 3]));
            Assert.Null(MatrixHelper.Inverse(new double[,] { { 1, 2 }, { 2, 4 } }));
        }

        [Fact]
        public void Determinant_WithRowSwap()
        {
            Assert.Equal(-7, MatrixHelper.Determinant(Pivot), 9);
            // A non-square input gives 0 rather than null, and so does a matrix whose first column
            // is all zero and so has no pivot.
            Assert.Equal(0, MatrixHelper.Determinant(new double[2, 3]));
            Assert.Equal(0, MatrixHelper.Determinant(new double[,] { { 0, 1 }, { 0, 2 } }));
        }

        [Fact]
        public void RowMerge_ColumnMerge()
        {
            double[,] top = { { 1, 2 } };
            double[,] bottom = { { 3, 4 }, { 5, 6 } };
            AssertMatrix(new double[,] { { 1, 2 }, { 3, 4 }, { 5, 6 } }, MatrixHelper.RowMerge(top, bottom));
            // Stacking rows needs equal column counts, and 2 against 3 fails.
            Assert.Null(MatrixHelper.RowMerge(top, new double[1, 3]));

            double[,] left = { { 1 }, { 2 } };
            AssertMatrix(new double[,] { { 1, 3, 4 }, { 2, 5, 6 } }, MatrixHelper.ColumnMerge(left, bottom));
            // Joining side by side needs equal row counts, and 2 against 1 fails.
            Assert.Null(MatrixHelper.ColumnMerge(left, top));
        }
    }
}
