/*
 * A plain serializable description of one visual theme: menu colors, order and price, field
 * colors, texture paths with tints, coin values and ball settings. The fields are public so they
 * can be filled from serialized data, and nothing here validates them.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    [Serializable]
    public class Theme
    {
        /// <summary>
        /// Also serves as the ownership key: UITheme looks up purchases by this name, lowercased,
        /// so renaming a theme drops its bought status.
        /// </summary>
        public string name;
        public MenuSettings menuSettings;
        public FieldsColors fieldsColors;
        public Textures textures;
        public CoinSetting coinSetting;
        public BallSettings ballSettings;

        [Serializable]
        public class MenuSettings
        {
            public int orderInMenu;
            public Color colTxtGameState;
            public Color colTxtLevelHUD;
            public Color colClockHUD;
            public Color colTapToStart;
            /// <summary>
            /// A price of 0 makes the theme owned without buying it.
            /// </summary>
            public int price;
        }

        [Serializable]
        public class FieldsColors
        {
            public Color colUp;
            public Color colMiddle;
            public Color colShadow;
            public Color colGround;
        }

        [Serializable]
        public class TexturePic
        {
            public string pathTexture;
            public Color color;
        }

        [Serializable]
        public class Textures
        {
            public TexturePic backG;
            public TexturePic themeObj;
            public TexturePic environ;
            public TexturePic flag;
            public TexturePic holeAbove;
            public TexturePic holeUnder;
        }

        [Serializable]
        public class CoinSetting
        {
            public int chipIn;
            public int min;
            public int max;
        }

        [Serializable]
        public class BallSettings
        {
            public TexturePic ballPic;
            public float gravity;
            public string pathBallPh2dMat;
            public Color colDotsPunchCursor;
            public string trailPicPath;
            public Color colPullTrajectStartColor;
            public Color colPullTrajectEndColor;

            /// <summary>
            /// A read-only view of gravity; the field itself stays public.
            /// </summary>
            public float Gravity { get { return gravity; } }
        }
    }
}
