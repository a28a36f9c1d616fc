/*
 * Builds the theme menu: when Zenject runs Initialize, the factory makes one UITheme card for each
 * theme in ThemesController.ListThemes. Each card is put under the holder from the scene settings,
 * named after its theme, set up from it and added to MenuHandler.MenuThemes. The cards follow the
 * list's order, and an empty list makes none.
 */
using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class UIThemesSpawner : IInitializable
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private GameObject themePrefab;
            [SerializeField] private Transform holder;

            public GameObject ThemePrefab { get { return themePrefab; } }
            public Transform Holder { get { return holder; } }
        }

        [Serializable]
        public class Settings
        {
        }

        private readonly SceneObjSettings scSettings;
        private readonly UITheme.Factory factory;
        private readonly ThemesController themesCtrl;
        private readonly MenuHandler menuHandler;

        public UIThemesSpawner(SceneObjSettings scSettings, UITheme.Factory factory,
            ThemesController themesCtrl, MenuHandler menuHandler)
        {
            this.scSettings = scSettings;
            this.factory = factory;
            this.themesCtrl = themesCtrl;
            this.menuHandler = menuHandler;
        }

        public void Initialize()
        {
            foreach (Theme theme in themesCtrl.ListThemes)
            {
                UITheme card = factory.Create();
                // Assigning parent keeps the card's world position rather than its local one.
                card.transform.parent = scSettings.Holder;
                card.gameObject.name = theme.name;
                card.Init(theme);
                menuHandler.MenuThemes.Add(card);
            }
        }
    }
}
