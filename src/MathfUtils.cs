/*
 * Static math helpers: points on cubic and quadratic Bezier curves in 2D and 3D, the angle in
 * degrees from one point to another, and a linear remap of a value between ranges. Each Bezier
 * method first clamps t to the range 0 to 1, so a t outside it returns the start or end point.
 */
using UnityEngine;

namespace Marine
{
    public class MathfUtils
    {

        #region 3次元ベジェ曲線から出力するユーティリティ
        /// <summary>
        /// コントロールポイントが2つのベジェ曲線から
        /// Vector3を出力する
        /// </summary>
        /// <param name="p1">始点</param>
        /// <param name="p2">コントロールポイント1</param>
        /// <param name="p3">コントロールポイント2</param>
        /// <param name="p4">終点</param>
        /// <param name="t">0〜1</param>
        /// <returns>ベジェ曲線上の座標</returns>
        public static Vector3 GetBezierVector3From4Points(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float t)
        {
            // tを超えないように制限する
            if (t > 1)
            {
                t = 1;
            }
            if (t < 0)
            {
                t = 0;
            }

            //Bezier曲線
            float x = Mathf.Pow((1 - t), 3) * p1.x + 3 * Mathf.Pow((1 - t), 2) * t * p2.x + 3 * (1 - t) * Mathf.Pow(t, 2) * p3.x + Mathf.Pow(t, 3) * p4.x;
            float y = Mathf.Pow((1 - t), 3) * p1.y + 3 * Mathf.Pow((1 - t), 2) * t * p2.y + 3 * (1 - t) * Mathf.Pow(t, 2) * p3.y + Mathf.Pow(t, 3) * p4.y;
            float z = Mathf.Pow((1 - t), 3) * p1.z + 3 * Mathf.Pow((1 - t), 2) * t * p2.z + 3 * (1 - t) * Mathf.Pow(t, 2) * p3.z + Mathf.Pow(t, 3) * p4.z;

            return new Vector3(x, y, z);

        }


        /// <summary>
        /// コントロールポイントが1つのベジェ曲線から
        /// Vector3を出力する
        /// </summary>
        /// <param name="p1">始点</param>
        /// <param name="p2">コントロールポイント</param>
        /// <param name="p3">終点</param>
        /// <param name="t">0〜1</param>
        /// <returns>ベジエ曲線上の座標</returns>
        public static Vector3 GetBezierVector3From3Points(Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            // tを超えないように制限する
            if (t > 1)
            {
                t = 1;
            }
            if (t < 0)
            {
                t = 0;
            }

            //Bezier曲線
            float x = Mathf.Pow((1 - t), 2) * p1.x + 2 * (1 - t) * t * p2.x + Mathf.Pow(t, 2) * p3.x;
            float y = Mathf.Pow((1 - t), 2) * p1.y + 2 * (1 - t) * t * p2.y + Mathf.Pow(t, 2) * p3.y;
            float z = Mathf.Pow((1 - t), 2) * p1.z + 2 * (1 - t) * t * p2.z + Mathf.Pow(t, 2) * p3.z;

            return new Vector3(x, y, z);
        }

        #endregion


        #region 2次元ベジェ曲線から出力するユーティリティ

        /// <summary>
        /// コントロールポイントが2つのベジェ曲線から
        /// Vector2を出力する
        /// </summary>
        /// <param name="p1">始点</param>
        /// <param name="p2">コントロールポイント1</param>
        /// <param name="p3">コントロールポイント2</param>
        /// <param name="p4">終点</param>
        /// <param name="t">0〜1</param>
        /// <returns>ベジエ曲線上の座標</returns>
        public static Vector2 GetBezierVector2From4Points(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, float t)
        {
            // tを超えないように制限する
            if (t > 1)
            {
                t = 1;
            }
            if (t < 0)
            {
                t = 0;
            }


            //2次元のBezier曲線
            float x = Mathf.Pow((1 - t), 3) * p1.x + 3 * Mathf.Pow((1 - t), 2) * t * p2.x + 3 * (1 - t) * Mathf.Pow(t, 2) * p3.x + Mathf.Pow(t, 3) * p4.x;
            float y = Mathf.Pow((1 - t), 3) * p1.y + 3 * Mathf.Pow((1 - t), 2) * t * p2.y + 3 * (1 - t) * Mathf.Pow(t, 2) * p3.y + Mathf.Pow(t, 3) * p4.y;

            return new Vector2(x, y);
        }


        /// <summary>
        /// コントロールポイントが1つのベジェ曲線から
        /// Vector2を出力する
        /// </summary>
        /// <param name="p1">始点</param>
        /// <param name="p2">コントロールポイント</param>
        /// <param name="p3">終点</param>
        /// <param name="t">0〜1</param>
        /// <returns>ベジェ曲線上の座標</returns>
        public static Vector2 GetBezierVector2From3Points(Vector2 p1, Vector2 p2, Vector2 p3, float t)
        {

            // tを超えないように制限する
            if (t > 1)
            {
                t = 1;
            }
            if (t < 0)
            {
                t = 0;
            }

            //2次元のBezier曲線
            float x = Mathf.Pow((1 - t), 2) * p1.x + 2 * (1 - t) * t * p2.x + Mathf.Pow(t, 2) * p3.x;
            float y = Mathf.Pow((1 - t), 2) * p1.y + 2 * (1 - t) * t * p2.y + Mathf.Pow(t, 2) * p3.y;

            return new Vector2(x, y);

        }


        #endregion

        /// <summary>
        /// 二点間の角度を取得する
        /// </summary>
        /// <param name="p1">始点</param>
        /// <param name="p2">終点</param>
        public static float GetAim(Vector2 p1, Vector2 p2)
        {
            var dx = p2.x - p1.x;
            var dy = p2.y - p1.y;
            // Atan2 returns -π to π, measured counterclockwise from the positive x axis, so the
            // result runs from -180 to 180 degrees. From (0,0) to (0,1) it is 90, and identical
            // points give 0.
            var rad = Mathf.Atan2(dy, dx);//ラジアン角
            // 360 / (2π) is about 57.2958 degrees per radian.
            const float RAD_2_DEG = 360 / (Mathf.PI * 2);//ラジアンを度に変換する定数
            var deg = rad * RAD_2_DEG;
            return deg;
        }


        /// <summary>
        /// mapを数値を変換します
        /// </summary>
        /// <param name="x">値</param>
        /// <param name="in_min">入力値-最小</param>
        /// <param name="in_max">入力値-最大</param>
        /// <param name="out_min">出力値-最小</param>
        /// <param name="out_max">出力値-最大</param>
        public static float Map(float x, float in_min, float in_max, float out_min, float out_max)
        {
            // x is clamped into the input range first, so the output stays between out_min and
            // out_max. Map(5, 0, 10, 100, 200) gives 5 * 100 / 10 + 100 = 150. When in_min equals
            // in_max, the division is 0 / 0 and gives NaN.
            if (x < in_min) x = in_min;
            if (x > in_max) x = in_max;
            return (x - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
        }
    }
}
