/*
 * Drives the daily sign-in dialog. ShowAttendance stores the server's sign-in data and draws it.
 * Each view event is saved in evt, and the normal, rich and repair signs show a connecting
 * indicator and send a request. ResponseAttendance later decides what to update from the saved
 * evt, so the latest event, not the reply, picks the update. signed_data indexes data_bouns and is
 * capped at its last entry.
 */
using System;
using UnityEngine;
using com.brabenor.commonality.protocol;
using com.brabenor.ui;


namespace com.brabenor.commonality.inter
{
    public class AttendanceUIController : UIControllerM<AttendanceUIView, UICommonality>
    {
		private AttendanceUIView mAttendanceView;

		/// <summary>
		/// The last event from the view; ResponseAttendance reads it to decide how to apply a
		/// reply.
		/// </summary>
		private AttendanceUIView.Event evt;

		private DataBouns[] data_bouns;

		private int can_patch_num;

		/// <summary>
		/// Index into data_bouns of the current cumulative sign-in step.
		/// </summary>
		private int signed_data;

		private int patch_number;

		private bool signed;

		private PayloadUserMoney rich_daily;

		public AttendanceUIController(AttendanceUIView view, UICommonality ui) : base(view, ui)
		{
			view.SetEventDelegate<AttendanceUIView.Event>(OnAttendanceEvent);
			mAttendanceView = view;
		}
		private void OnAttendanceEvent(AttendanceUIView.Event evt, params object [] objs)
		{
			// Every event overwrites this, including Close, so an event between a request and its
			// reply changes how the reply is handled.
			this.evt = evt;
			switch (evt)
			{
				case AttendanceUIView.Event.Close:
				GetView().Hide ();
				GetManager ().GetUIUtil ().OnUIViewState (false, CommonalityAction.Attendance);				
				break;
				case AttendanceUIView.Event.Sign_Normal:
				// Rich and normal signs send the same request; they differ only in which branch
				// handles the reply.
				case AttendanceUIView.Event.Sign_Rich:
				Debug.Log("OnAttendanceEvent");
				GetManager().ShowConnect(true, string.Empty);
				GetManager ().GetRequest ().RequestAttendance(false);
				break;
				case AttendanceUIView.Event.Sign_Repair:
				GetManager().ShowConnect(true, string.Empty);
				GetManager ().GetRequest ().RequestAttendance(true);
				break;
				case AttendanceUIView.Event.Sign_Rich_Pay:
				Hide ();
				GetManager().GetUIUtil().Action (CommonalityAction.Guizu);
				// The analytics event is recorded only when e8_rich is 0.
				if(this.GetManager ().GetRequest ().GetGameInfo ().ext_config.e8_rich == 0){
					YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Attendance_Getdouble);
				}
				break;
				case AttendanceUIView.Event.Sign_Repair_Req:
				Hide ();
				GetManager ().GetUIUtil ().OnUIViewState (false, CommonalityAction.Attendance);
				// The Guizu action opens through the tutorial callback OpenGuiZuView rather than
				// directly.
				TutorialUIManager.ShowTutorialBack(OpenGuiZuView, TutorialType.OPRA, 0);
				break;
				default:
				break;
			}

		}
		
		private void OpenGuiZuView(TutorialType type, int id)
		{
            GetManager().GetUIUtil().Action(CommonalityAction.Guizu);
		}

		public void ShowAttendance(bool vip, bool rich, DataBouns[] daily, int signed_data, int can_patch_num, bool signed, int signed_add, PayloadUserMoney rich_daily)
		{
			// Hides the connecting indicator that the sign requests turned on.
			GetManager().ShowConnect(false, string.Empty);
			this.signed = signed;
			data_bouns = daily;
			this.can_patch_num = can_patch_num;
			this.signed_data = signed_data;
			this.patch_number = signed_add;
			this.rich_daily = rich_daily;
			AttendanceUIView view_attend = GetView ();
			view_attend.ShowAttendance (rich, data_bouns, signed_data, signed);
			view_attend.UpdateRepair (vip, can_patch_num, patch_number);
			UpdateBouns ();
		}

		internal void ResponseAttendance(PayloadUserMoneyResult result)
		{
			GetManager().ShowConnect(false, string.Empty);
			// The result is not read; only the saved event decides the update.
			switch (evt)
			{
				case AttendanceUIView.Event.Sign_Rich:
					SignedVIP();
					GetManager().GetUIUtil().OnUIViewState(false, CommonalityAction.Attendance);
					mAttendanceView.OnSignOver();
					break;
				case AttendanceUIView.Event.Sign_Normal:
					Debug.Log("ResponseAttendance");
					SignedNormal();
					GetManager().GetUIUtil().OnUIViewState(false, CommonalityAction.Attendance);
					mAttendanceView.OnSignOver();
					break;
				case AttendanceUIView.Event.Sign_Repair:
					SignedRepair();
					break;
			}
		}

		/// <summary>
		///签到成功，Vip翻倍
		/// </summary>
		private void SignedVIP()
		{
			// A second reply after signing today is ignored.
			if(signed){
				return;
			}
			signed = true;
			AddSignedNumber ();
			UpdateBouns ();
			GetView ().SignedNormal (signed_data, false);
		}

		// 增加一组 签到计数
		//最后一组签到之后，持续成为最后一组
		public void  AddSignedNumber()
		{
			// With 7 entries, signed_data 6 stays at 6.
			signed_data++;
			if (signed_data >= data_bouns.Length) {
				signed_data = data_bouns.Length - 1;
			}
		}

		/// <summary>
		/// 签到成功，普通
		/// </summary>
		private void SignedNormal()
		{
			if(signed){
				return;
			}
			signed = true;
			AddSignedNumber ();
			UpdateBouns ();
			GetView ().SignedNormal (signed_data, false);
		}

		/// <summary>
		/// 签到补偿
		/// </summary>
		public void SignedRepair()
		{
			if(patch_number < 0){
				return ;
			}
			// Each repair uses one of each counter and advances the cumulative step by one, capped
			// as in AddSignedNumber.
			patch_number--;
			can_patch_num--;
			AddSignedNumber ();
			GetView ().UpdateRepair (true, can_patch_num, patch_number);
			GetView ().SignedNormal (signed_data, true);
			UpdateBouns ();
		}

		public void UpdateBouns()
		{
			PayloadGameInfo.ExtConfig ext_config = GetManager ().GetRequest().GetGameInfo ().ext_config;
			// The step is shown one-based, so signed_data 2 appears as 3.
			string key = string.Format (GetManager().GetUIUtil().GetText("Attendance_Cumulative"), signed_data + 1);
			// Needs rich_daily to be set and signed_data to be valid for data_bouns.
			GetView().UpdateBouns(key, (data_bouns[signed_data].GetRealType()), data_bouns[signed_data].GetNumber().ToString(), rich_daily.money.ToString(), rich_daily.rmb.ToString());
		}
    }
}
