/*
 * UI manager that shows or hides the winning-line marker objects. It publishes itself through a
 * static Instance when it wakes and hides every marker on start.
 */
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.game.slot.ui
{
    public class BingosManager : UIManager
    {
        public static BingosManager Instance;
        [SerializeField]
        GameObject[] line_and_numlabel;


        protected override void OnAwake()
        {
            Instance = this;
        }
        protected override void OnUpdateS1()
        {

        }
        protected override void OnStart()
        {
            for (int i = 0; i < line_and_numlabel.Length; i++)
            {
                line_and_numlabel[i].SetActive(false);


            }
        }
        public void ShowBingosLine(int line_idx , bool show)
        {
            // line_idx must be within the array; a null or destroyed entry is skipped rather than
            // failing.
            if (line_and_numlabel[line_idx])
            {
                line_and_numlabel[line_idx].SetActive(show);
            }
        }




    }
}
