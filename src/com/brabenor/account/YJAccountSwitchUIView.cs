/*
 * Unity component behind the account switch list: Init builds a pool of AccountItem instances and
 * wires the three buttons to CallEvent. UpdateAccount recycles every item, then spawns one per
 * account starting from the last array entry. When there is at least one account, it pads with
 * empty items up to five. Pooled items are instantiated from the prefab on demand and parked under
 * root_unused while not in use.
 */
using UnityEngine;
using System;
using com.brabenor.ui;
using com.brabenor.tool;

namespace com.brabenor.account
{
	[Serializable]
	public class YJAccountSwitchUIView : UIViewM
	{
		public enum Event
		{
			Close,
			Login,
			Regist
		}

		[SerializeField]
		GameObject btn_close;

		[SerializeField]
		GameObject btn_regist;
		[SerializeField]
		GameObject btn_login;

		[SerializeField]
		AccountItem pre_account_item;
		[SerializeField]
		UIGrid grid_good;
		[SerializeField]
		UIScrollView scroll;
		[SerializeField]
		Transform root_unused;
		ObjectPool<AccountItem> pool_account_items;

		void Start()
		{
		}

		public void Init()
		{
			pool_account_items = new ObjectPool<AccountItem> (5, 10, CreateAccountItem, ActiveAccountItem, DeacitveAccountItem, DestroyAccountItem);
			UITool.RegistClickFun (btn_close, OnClose);
			UITool.RegistClickFun (btn_login, OnLogin);
			UITool.RegistClickFun (btn_regist, OnRegist);
		}

		void OnRegist(GameObject go)
		{
			this.CallEvent (Event.Regist);
		}

		void OnLogin(UnityEngine.GameObject go)
		{
			this.CallEvent (Event.Login);
		}

		void OnClose(UnityEngine.GameObject go)
		{
			this.CallEvent (Event.Close);
		}

		void DeacitveAccountItem(AccountItem t)
		{
			t.transform.parent = root_unused;
		}

		void DestroyAccountItem(AccountItem t)
		{
			UnityEngine.Object.Destroy (t.gameObject);
		}

		void ActiveAccountItem(AccountItem t)
		{
		}

		AccountItem CreateAccountItem()
		{
			AccountItem item = UnityEngine.Object.Instantiate<AccountItem> (pre_account_item);
			// New items start parked under root_unused at unit scale until UpdateAccount adds them
			// to the grid.
			item.transform.parent = root_unused;
			item.transform.position = Vector3.zero;
			item.transform.localScale = Vector3.one;
			return item;
		}

		public void UpdateAccount(Account[] account, AccountItem.OnSelect on_select, AccountItem.OnDelete on_delete)
		{
			pool_account_items.RecycleAll ();
			int len = account.Length;
			if (account.Length >= 1) 
			{
				int index = 0;
				// index counts up while i counts down; with three accounts, items 0, 1 and 2 get
				// accounts[2], [1] and [0].
				for (int i = len-1; i >= 0; i--) 
				{
					AccountItem item = pool_account_items.Spawn();					
					item.SetAccount (index++, account [i], on_select, on_delete);
					grid_good.AddChild (item.transform, i == 0);
				}
				if (len < 5) 
				{
					// With two accounts, this adds three null-account items at indices 2 to 4.
					for (int i = 0; i < 5 - len; i++) 
					{
						AccountItem item = pool_account_items.Spawn();					
						item.SetAccount (index++, null, on_select, on_delete);
						grid_good.AddChild (item.transform, i == 0);
					}
				}
			}
			grid_good.Reposition ();
			scroll.ResetPosition ();
		}
	}
}
