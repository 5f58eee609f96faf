/*
 * Builds the view model for one event login bonus, either as a filled placeholder or from server
 * data. The data constructor copies the times, banner and reward list. It sets the total bonus,
 * current reward and next reward only when their ids are non-zero, and otherwise leaves them null
 * so callers can test for absence.
 */
using UnityEngine;
using MsgPack;
using static VELBEVEX.Network.CommonHome;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusEventModel
	{
		/// <summary>
		/// Placeholder model: all fourteen list slots and every item field get empty instances, so
		/// nothing here is null.
		/// </summary>
		public LoginBonusEventModel()
		{
			Current = 3;
			Banner = new BannerModel();
			BonusList = new LoginBonusItemModel[14];
			for (int i = 0; i < 14; i++)
			{
				BonusList[i] = new LoginBonusItemModel();
			}
			TotalLoginBonus = new LoginBonusTotalModel();
			CurrentItem = new LoginBonusItemModel();
			NextItem = new LoginBonusItemModel();
		}

		public LoginBonusEventModel(EventLoginBonusData data)
		{
			StartTime = data.StartTime;
			EndTime = data.EndTime;
			Banner = new BannerModel(data.Banner);
			// A total bonus with a missing next reward, or one with id 0, is treated as no total
			// bonus at all.
			if (data.TotalLoginBonus != null && data.TotalLoginBonus.NextBonusItem != null && data.TotalLoginBonus.NextBonusItem.Id != 0)
			{
				TotalLoginBonus = new LoginBonusTotalModel(data.TotalLoginBonus);
			}
			else
			{
				TotalLoginBonus = null;
			}

			// data.BonusList is read without a null check, so it must be present; an empty array
			// gives an empty list.
			BonusList = new ItemModel[data.BonusList.Length];
			for (int i = 0; i < data.BonusList.Length; i++)
			{
				BonusList[i] = new ItemModel(data.BonusList[i]);
			}

			// BonusId 0 means nothing was received, and CurrentItem and NextItem then stay null.
			Current = data.GetInfo != null ? data.GetInfo.BonusId : 0;
			if (data.GetInfo != null && data.GetInfo.BonusId != 0)
			{
				var getInfo = data.GetInfo;
				CurrentItem = new LoginBonusItemModel(getInfo.BonusItem);
				if (getInfo.NextBonusItem != null && getInfo.NextBonusItem.Id != 0)
				{
					NextItem = new LoginBonusItemModel(getInfo.NextBonusItem);
				}
				else
				{
					NextItem = null;
				}
			}
		}

		public long StartTime { get; private set; }
		public long EndTime { get; private set; }
		public BannerModel Banner { get; private set; }
		public ItemModel[] BonusList { get; private set; }
		public LoginBonusTotalModel TotalLoginBonus { get; private set; }
		public int Current { get; private set; }
		public LoginBonusItemModel CurrentItem { get; private set; }
		public LoginBonusItemModel NextItem { get; private set; }
	}
}
