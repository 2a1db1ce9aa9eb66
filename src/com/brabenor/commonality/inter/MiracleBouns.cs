/*
 * Shows one card in a miracle-card UI in one of three states. TurnFace shows a number with an
 * optional real-item icon, TurnFaceChip shows a number with a chip icon, and ShowBackground shows
 * the card face down. Each state turns the child sprites and the label on or off. Both face-up
 * methods hide the award marker, and ShowAward then reveals it separately, with or without
 * animation. Awake records where the label sits so that later states can put it back after
 * TurnFace has moved it. SetBouns stores dataMiracle, and none of the display methods read it.
 */
using System;
using UnityEngine;
namespace com.brabenor.commonality.inter
{
    [Serializable]
    public class MiracleBouns : MonoBehaviour
    {
        [SerializeField]
        private UISprite sprite_back;
        [SerializeField]
        private UISprite sprite_card;
        [SerializeField]
        private UISprite sprite_real;
        [SerializeField]
        private UISprite sprite_chip;
        [SerializeField]
        private UILabel label_number;
        [SerializeField]
        private UITweener tween_award;
        /// <summary>
        /// TurnFace and TurnFaceChip both restore this position, because the show_real branch moves
        /// the label next to the icon.
        /// </summary>
        private Vector3 pos_number_local;
        public MiracleCardUIController.DataMiracle dataMiracle;
        private void Awake()
        {
            this.pos_number_local = this.label_number.transform.localPosition;
        }
        internal void TurnFace(string key1, string key2, int number, string back, bool show_real, Color color_label)
        {
            this.sprite_back.spriteName = back;
            // The number is formatted as coin text once and shared by both branches.
            string text = StringTool.GetCoinText(number, false);
            com.brabenor.ui.AtlasDictionary.SetSprite(this.sprite_card, key1);
            this.label_number.gameObject.SetActive(true);
            this.sprite_card.gameObject.SetActive(true);
            this.sprite_chip.gameObject.SetActive(false);
            if (!show_real)
            {
                this.label_number.text = text;
                this.label_number.transform.localPosition = this.pos_number_local;
                this.sprite_real.gameObject.SetActive(false);
            }
            else
            {
                this.sprite_real.gameObject.SetActive(true);
                com.brabenor.ui.AtlasDictionary.SetSprite(this.sprite_real, key2);
                this.label_number.text = text;
                Bounds bounds = this.label_number.CalculateBounds();
                Bounds bounds2 = this.sprite_real.CalculateBounds();
                // The label's center is shifted left of the icon's position by half the label's
                // width plus half the icon's width. With a label 80 wide and an icon 40 wide, the
                // label ends up 60 units left of the icon.
                Vector3 vector = this.sprite_real.transform.localPosition + new Vector3(-bounds.size.x * 0.5f - bounds2.size.x * 0.5f, 0f, 0f);
                this.label_number.transform.localPosition = vector;
                Debug.Log(string.Concat(new object[] { "Calc postion:", bounds.size, "  ", bounds2.size, "   ", vector, "　 ", this.sprite_real.transform.localPosition }));
                
            }
            this.label_number.effectColor = color_label;
            // Hiding the award here stops a marker from a previous face from staying visible on
            // the new one.
            this.HideAward();
        }
        internal void TurnFaceChip(string key, string key_chip, int number, string back, Color color_label)
        {
            // The position is reset first because an earlier TurnFace with show_real may have
            // moved the label.
            this.label_number.transform.localPosition = this.pos_number_local;
            this.sprite_back.spriteName = back;
            string text = StringTool.GetCoinText(number, false);
            com.brabenor.ui.AtlasDictionary.SetSprite(this.sprite_card, key);
            com.brabenor.ui.AtlasDictionary.SetSprite(this.sprite_chip, key_chip);
            this.label_number.gameObject.SetActive(true);
            this.sprite_card.gameObject.SetActive(true);
            this.sprite_chip.gameObject.SetActive(true);
            // Only the chip state sets the alignment; TurnFace leaves it as it was.
            this.label_number.alignment = NGUIText.Alignment.Center;
            this.label_number.text = text;
            this.sprite_real.gameObject.SetActive(false);
            this.label_number.effectColor = color_label;
            this.HideAward();
        }
        public void HideAward()
        {
            this.tween_award.gameObject.SetActive(false);
        }
        public void ShowAward(bool is_award, bool anim)
        {
            // The marker's active state follows is_award, so passing false hides it whatever anim
            // says.
            this.tween_award.gameObject.SetActive(is_award);
            if (is_award)
            {
                if (anim)
                {
                    this.tween_award.enabled=true;
                    this.tween_award.ResetToBeginning();
                    this.tween_award.PlayForward();
                }
                else
                {
                    // Without animation the tween is disabled and the marker is shown at unit
                    // scale straight away.
                    this.tween_award.enabled = false;
                    this.tween_award.transform.localScale = Vector3.one;
                }
            }
        }
        internal void ShowBackground(string background)
        {
            // With is_award false, this call only deactivates the award marker.
            this.ShowAward(false, false);
            this.sprite_back.spriteName = background;
            this.sprite_card.gameObject.SetActive(false);
            this.sprite_real.gameObject.SetActive(false);
            this.label_number.gameObject.SetActive(false);
            this.sprite_chip.gameObject.SetActive(false);
        }
        internal void SetBouns(MiracleCardUIController.DataMiracle dataMiracle)
        {
            // This stores the reference only and changes nothing on screen.
            this.dataMiracle = dataMiracle;
        }
    }
}
