/*
 * Declares the UI services that shared code calls: messages, text lookup, the connection
 * indicator, store and knapsack windows, resource loading and arrow guides. OnStoreClose is the
 * parameterless delegate that ShowStore accepts.
 */
using com.brabenor.fish.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    public delegate void OnStoreClose();

    interface IUIUtil
    {
        void ShowMessage(string p);
        string GetText(string p);
        void Close(CommonalityAction ation);
        void OnUIViewState(bool b, CommonalityAction ation);
        void ShowConnect(bool p, string text = "");

        void ShowStore(int p, OnStoreClose callback = null);
        void RequestSource(string p, ResourceCache.OnRequestOver OnLoadTextureOver);
        void Action(CommonalityAction commonalityAction);
        /// <summary>
        /// When omitted, hand_select_icon defaults to -1.
        /// </summary>
        void ShowKnapsack(int p, int hand_select_icon = -1);
        void SetGuideActive(ArrowGuideType type, bool active);
    }
}
