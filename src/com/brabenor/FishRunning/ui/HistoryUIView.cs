/*
 * History dialog that keeps the last seven fish-pair ids as one '|'-joined string and renders them
 * newest first into seven rows cloned from a template. SetLineData appends and trims the list, and
 * ShowLineData redraws the rows. CreateLine must run once before ShowLineData. A pending id can be
 * stored separately and later committed by RefreshShowLineTempData.
 */
using UnityEngine;
using com.brabenor.ui;
using System.Collections.Generic;
using System;
using com.brabenor.FishRunning.config;
using com.brabenor.tool;

namespace com.brabenor.FishRunning.ui{
	public class HistoryUIView : BaseDialogUIView
	{
		const int line_num = 7;
		
		[SerializeField]
		Transform tran;
		[SerializeField]
		HistoryLine line;
		[SerializeField]
		float spacing_y;
		[SerializeField]
		GameObject btn_close;
		
		Action fun;
		List<HistoryLine> lines;
		public GameObject lastFocus;
		
		string history_group_ids = string.Empty;
		string history_group_temp_ids = string.Empty;
		char unicode = '|';

		internal void Regist (Action fun)
		{
			this.fun = fun;
			UITool.RegistClickFun(btn_close,Close);
		}
		
		internal void SetLineTempData(string ids){
			history_group_temp_ids = ids;
		}

        internal void RefreshShowLineTempData()
        {
            SetLineData(history_group_temp_ids);
            ShowLineData();
        }

		/// <summary>
		/// Null or empty ids are ignored. Once the joined list exceeds seven entries, only the last
		/// seven are kept, so after an eighth append, entries 2 to 8 remain. An ids value that
		/// contains '|' counts as several entries.
		/// </summary>
		internal void SetLineData (string ids)
		{
			if(!string.IsNullOrEmpty(ids)){
				if(string.IsNullOrEmpty(history_group_ids)){
					history_group_ids = ids;
				}else {
					history_group_ids = history_group_ids + unicode + ids;
				}
				string[] strs = history_group_ids.Split(new char[]{unicode});
				int len = strs.Length;
				if(len > line_num){
					int offset = len - line_num;
					List<string> temp_list = new List<string>();
					for(int i = offset;i < len;i++){
						temp_list.Add(strs[i]);
					}
					history_group_ids = string.Join(unicode.ToString(),temp_list.ToArray());
				}
				TestTool.Log("tag_fishrunning","SetLineData()----history_group_ids=" + history_group_ids);
			}
		}

		internal void ShowLineData ()
		{
			if(string.IsNullOrEmpty(history_group_ids))return;
			string[] strs = history_group_ids.Split(new char[]{unicode});
			// Reversed so the newest id lands on row 0. Rows past the stored count are hidden, and
			// an id with no config match leaves its row shown with its old content.
			System.Array.Reverse(strs);
			int len = strs.Length;
			if(len < 1)return;
			int count = lines.Count;
			for(int i = 0;i < count;i++){
				HistoryLine line = lines[i];
				if(line && i < len){
					RateData rdata = FishRunningConfig.HistoryRateDataTest(strs[i]);
					line.SetLineData(rdata);
				}else if(line){
					line.Hide();
				}
			}
		}

		internal void CreateLine(){
			lines = new List<HistoryLine>();
			for(int i = 0;i < line_num;i++){
				GameObject go = GameObject.Instantiate(line.gameObject) as GameObject;
				go.transform.parent = tran;
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				// Rows stack along y by spacing_y; for example, a spacing_y of -40 puts row 3 at y
				// -120.
				go.transform.localPosition = new Vector3(0,i * spacing_y,0);
				HistoryLine line_item = go.GetComponent<HistoryLine>();
				line_item.Hide();
				lines.Add(line_item);
			}
		}
		
		private void Close(GameObject go){
			fun.Invoke();
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,40);
		}
		
		public override void OnDismiss ()
		{
			base.OnDismiss ();
			if(lastFocus != null){
				if(lastFocus.activeSelf){
					UICamera.hoveredObject = lastFocus;
				}
				lastFocus = null;
			}
		}
	}
}
