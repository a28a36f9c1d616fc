using UnityEngine;

namespace QuickGolf
{
    public static class ExtensionMethods
    {
        public static string StrColored(this string text, DebugColors color)
        {
            return "<color=" + color + ">" + text + "</color>";
        }

        public static void SetPos2D(this Transform trans, Vector2 pos)
        {
            trans.position = new Vector3(pos.x, pos.y, trans.position.z);
        }

        public static void SetAngleZ(this Transform trans, float angle)
        {
            Vector3 euler = trans.eulerAngles;
            trans.rotation = Quaternion.Euler(euler.x, euler.y, angle);
        }

        public static void SetLocalPosZ(this Transform trans, float z)
        {
            Vector3 pos = trans.localPosition;
            trans.localPosition = new Vector3(pos.x, pos.y, z);
        }

        public static Color SetAlpha(this Color color, float alpha)
        {
            return Tools.SetAlpha(color, alpha);
        }

        public static void SetColorAlpha(this SpriteRenderer spriteRen, float alpha)
        {
            spriteRen.color = spriteRen.color.SetAlpha(alpha);
        }

        public static Color GetColorAlpha(this SpriteRenderer spriteRen, float alpha)
        {
            return spriteRen.color.SetAlpha(alpha);
        }

        public static void SetColorWithoutAlpha(this SpriteRenderer spriteRen, Color color)
        {
            spriteRen.color = color.SetAlpha(spriteRen.color.a);
        }

        public static void SetColorWithoutAlpha(this Material mat, Color color)
        {
            mat.color = color.SetAlpha(mat.color.a);
        }
    }
}
