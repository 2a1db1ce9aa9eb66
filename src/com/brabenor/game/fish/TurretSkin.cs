using System;
using UnityEngine;
using com.brabenor.config;
using com.brabenor.ui;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// One slot of the turret-skin picker: shows a skin level's sprite, with a lock mark while
    /// that skin is locked, and hands its data to the picker when clicked.
    /// </summary>
    public class TurretSkin : MonoBehaviour
    {
        /// <summary>
        /// Turret kinds by skin level, as in the turret ids "p0".."p6".
        /// </summary>
        public enum TurretType
        {
            Normal = 0,
            JiaTelin = 1,
            SanGuanPao = 2,
            JiGuangPao = 3,
            ShouLijian = 4,
            DaBaojian = 5,
            DianCiPao = 6,
        }

        public class SkinData
        {
            public int level;
            public bool islock = true;
        }

        [SerializeField]
        private UISprite skin_sprite;
        [SerializeField]
        private GameObject lock_sprite;

        public SkinData skin_data;
        private Action<SkinData> fun;

        public void InitData(Action<SkinData> fun, int level)
        {
            this.fun = fun;
            skin_data = new SkinData();
            skin_data.level = level;
            UITool.RegistClickFun(gameObject, OnSelect);
        }

        private void OnSelect(GameObject go)
        {
            if (fun != null && !skin_data.islock)
            {
                fun(skin_data);
            }
        }

        public void SetSkinSprite(int level)
        {
            skin_data.level = level;
            if (skin_sprite)
            {
                skin_sprite.spriteName = GameConfig.GetTurretSkinSpritename(GameScene.IsFiveLevels, level, 0);
            }
        }

        public void SetLock(bool islock)
        {
            skin_data.islock = islock;
            if (lock_sprite)
            {
                lock_sprite.SetActive(islock);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
