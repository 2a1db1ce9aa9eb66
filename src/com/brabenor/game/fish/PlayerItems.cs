/*
 * Holds a player's item_skill reference and a beidong_skill sprite whose visibility and sprite
 * name are chosen from a string id. Ids p1 to p7 each activate the sprite and give it its own
 * sprite name. p0 and any other id hide it. Nothing changes when no sprite is assigned.
 */
using com.brabenor.tool;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.game.fish
{
    [Serializable]
    public class PlayerItems
    {
        public SkillActive item_skill;
        [SerializeField]
        UISprite beidong_skill;

        public void ShowBeidong(string id)
        {
            // UnityEngine.Object converts to false when the sprite is unassigned or destroyed, so
            // the whole switch is skipped then.
            if (beidong_skill)
            {
                switch (id)
                {
                    // p0 hides the sprite in the same way as the default branch.
                    case "p0":
                        this.beidong_skill.gameObject.SetActive(false);
                        break;
                    case "p1":
                        // Each shown case activates the object and then sets its name, so the
                        // visible sprite always matches the last id passed.
                        this.beidong_skill.gameObject.SetActive(true);
                        this.beidong_skill.spriteName = "zdjm_93";
                        break;
                    case "p2":
                        this.beidong_skill.gameObject.SetActive(true);
                        this.beidong_skill.spriteName = "zdjm_113";
                        break;
                    case "p3":
                        this.beidong_skill.gameObject.SetActive(true);
                        this.beidong_skill.spriteName = "zdjm_97";
                        break;
                    case "p4":
                        this.beidong_skill.gameObject.SetActive(true);
                        this.beidong_skill.spriteName = "zdjm_115";
                        break;
                    case "p5":
                        this.beidong_skill.gameObject.SetActive(true);
                        this.beidong_skill.spriteName = "zdjm_114";
                        break;
                    case "p6":
                        this.beidong_skill.gameObject.SetActive(true);
                        this.beidong_skill.spriteName = "zdjm_94";
                        break;
                    case "p7":
                        this.beidong_skill.gameObject.SetActive(true);
                        this.beidong_skill.spriteName = "zdjm_98";
                        break;
                    // Unlisted ids fall here, and so does a null id, because a C# string switch on
                    // null takes the default branch.
                    default:
                        this.beidong_skill.gameObject.SetActive(false);
                        break;

                }
            }
        }
        private static Dictionary<string, int> fb;
    }
}
