/*
 * Stores item models in one dictionary per item type, each keyed by item id. Entries come from the
 * item box response, primary material data, presents and quantity updates. Every writer goes
 * through a lookup and creates a model only when none exists for that type and id. An
 * ImportantItem value packs a type in its upper 16 bits and an id in its lower 16 bits. For
 * example, type 3 and id 5 give (3 << 16) | 5 = 196613. GetItemModel, RegistItemQuantity and
 * GetItemQuantity register such items on demand, while the static Create methods return models
 * that are never stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using VELBEVEX.Text;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;

namespace Marine
{
	/// <summary>
	/// アイテム身マスターデータアクセスを受け持つ
	/// </summary>
	public class ItemManager : SingletonClass<ItemManager>
	{

		/// <summary>
		/// Static, so the mock items are generated once per process, even after Clear or a new
		/// instance.
		/// </summary>
		private static int debugId = 0;

		/// <summary>
		/// Indexed by the numeric item type. A type outside 0 to count-1 throws
		/// IndexOutOfRangeException.
		/// </summary>
		private ItemDictionary[] ItemTypeList { get; set; }

		public class ItemDictionary : Dictionary<int, ItemModel>
		{
		}

		public ItemManager()
		{
			this.MakeDictionary();
		}

		public void Clear()
		{
			// Drops every stored model by creating fresh, empty dictionaries for all types.
			this.MakeDictionary();
		}

		public void LoadData(ConnectCompletedDelegate completedEvent, Action errorEvent)
		{
			if (NetworkManager.Config.IsConnectServer)
			{
				var request = new VELBEVEX.Network.Item();
				request.OnRequestAsObservable().Subscribe(response =>
				{
					this.SetData(response.ResponseData);
					completedEvent();
				},
				ex =>
				{
					NetworkException nex = (NetworkException)ex;
					// An Others error shows a popup whose close calls errorEvent. Other error
					// levels call neither callback here.
					if (nex.ErrorLevel == ErrorLevel.Others)
					{
						PopupWindowManager.NetworkError(nex.Message, () => { errorEvent(); });
					}
				});
			}
			else
			{
				this.SetData();
				completedEvent();
			}
		}

		public void LoadDetail(ItemModel item, Action completedEvent)
		{
			// A model that already has a description completes at once, without a request.
			if (!item.IsDescriptionEmpty)
			{
				completedEvent();
				return;
			}

			if (NetworkManager.Config.IsConnectServer)
			{
				var request = new VELBEVEX.Network.ItemDetail(item.Type, item.Id);
				request.OnRequestAsObservable().Subscribe(response =>
				{
					this.SetDetail(item, response.ResponseData);
					completedEvent();
				},
				ex =>
				{
					NetworkException nex = (NetworkException)ex;
					if (nex.ErrorLevel == ErrorLevel.Others)
					{
						// The popup has no close action, and completedEvent is not called after an
						// error.
						PopupWindowManager.NetworkError(nex.Message, null);
					}
				});
			}
			else
			{
				item.SetDescription("This is item description sample!\nNetwok is not connected.\n(´･ω･`)");
				completedEvent();
			}
		}

		/// <summary>
		/// デバッグ用のアイテム情報をセットする
		/// </summary>
		public void SetData()
		{
			//デバック用にアイテムを生成し、取得できるかテストする
			if (debugId > 0) return;
			
			// Marks the mock data as generated before filling it, so later calls return at once.
			debugId++;
			int count = 300;

			for (int i = 0; i < count; i++)
			{
				ItemModel item = new ItemModel();
				// A generated item whose type and id already exist is skipped, so fewer than 300
				// may be stored.
				ItemModel existentItem = this.GetItemModel(item.Type, item.Id);

				//アイテムがマスターデーターにないので新アイテムを作成
				if (existentItem == null)
				{
					this.GetTypeDictionary(item.Type).Add(item.Id, item);
				}
			}
		}

		/// <summary>
		/// アイテムボックスのセット
		/// </summary>
		/// <param name="data">Data.</param>
		private void SetData(VELBEVEX.Network.Item.ResponseBody.BasicData data)
		{
			this.SetItemBoxData(data.ItemList);
		}

		public ItemModel SetData(ItemData data)
		{
			this.SetData(data, (model) =>
			{
				model.SetCommonItemData(data);
			});
			// Looks the model up again after the update, which returns the same stored instance.
			return this.GetItemModel(data.Type, data.Id);
		}

		public ItemModel[] SetData(ItemData[] data)
		{
			// A null array returns null. An empty array returns an empty array.
			if (data == null) return null;
			
			ItemModel[] modelList = new ItemModel[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				// The lambda captures the loop variable i, but the private SetData runs it before
				// returning, so it reads the current element.
				modelList[i] = this.SetData(data[i], (model) =>
				{
					model.SetCommonItemData(data[i]);
				});
			}
			return modelList;
		}

		public void SetItemBoxData(VELBEVEX.Network.Item.ResponseBody.BasicData.ItemData[] data)
		{
			if (data == null) return;

			for (int i = 0; i < data.Length; i++)
			{
				// Item box entries use their own setter on the stored model instead of the common
				// item data.
				this.SetData(data[i], (model) =>
				{
					model.SetItemBoxData(data[i]);
				});
			}
		}

		/// <summary>
		/// 素材データの格納
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetPrimaryMaterialData(ItemData[] data)
		{
			if (data == null) return;

			for (int i = 0; i < data.Length; i++)
			{
				this.SetData(
					data: data[i],
					onSet: (model) =>
				{
					model.SetCommonItemData(data[i]);
				});
			}
		}

		ItemModel SetData(ItemData data, Action<ItemModel> onSet)
		{
			// Find or create. A new model is built from the data and stored, and onSet is then
			// applied to it as well as to existing ones.
			ItemModel model = this.GetItemModel(data.Type, data.Id);
			if (model == null)
			{
				model = new ItemModel(data);
				this.GetTypeDictionary(data.Type).Add(data.Id, model);
			}

			onSet(model);
			return model;
		}

		private void SetDetail(ItemModel item, VELBEVEX.Network.ItemDetail.ResponseBody.BasicData data)
		{
			item.SetDescription(data.Item.Description);
		}

		/// <summary>
		/// タイプ毎のモデルリストの作成
		/// </summary>
		private void MakeDictionary()
		{
			// Creates one dictionary for each name in ItemType. Lookups index this array with the
			// numeric type value.
			int num = System.Enum.GetNames(typeof(ItemType)).Length;
			this.ItemTypeList = new ItemDictionary[num];

			for (int i = 0; i < num; i++)
			{
				ItemDictionary list = new ItemDictionary();
				this.ItemTypeList[i] = list;
			}
		}

		private ItemDictionary GetTypeDictionary(ItemType type)
		{
			// For an int-based enum, GetHashCode returns the underlying value, so this selects the
			// same slot as the int overload.
			return this.ItemTypeList[type.GetHashCode()];
		}
		private ItemDictionary GetTypeDictionary(int type)
		{
			return this.ItemTypeList[type];
		}

		public ItemModel GetItemModel(int type, int id)
		{
			ItemModel model = null;
			this.ItemTypeList[type].TryGetValue(id, out model);
			return model;
		}
		/// <summary>
		/// アイテムモデルを探す。なければ生成して返す
		/// </summary>
		public ItemModel GetItemModelOrCreate(int type, int id)
		{
			ItemModel model = null;
			this.ItemTypeList[type].TryGetValue(id, out model);
			if (model == null)
			{
				// A missing model is created with quantity 0 but is not stored, so later lookups
				// still find nothing.
				model = new ItemModel(type, id, 0, null);
			}
			return model;
		}

		/// <summary>
		/// アイテムモデルを検索
		/// </summary>
		public ItemModel GetItemModel(ItemType type, int id)
		{
			ItemModel model = null;
			this.ItemTypeList[type.GetHashCode()].TryGetValue(id, out model);
			return model;
		}

		/// <summary>
		/// 指定されたタイプのアイテムリストを返す
		/// </summary>
		public ItemModel[] GetItemList(ItemType type)
		{
			//指定されたタイプのアイテムリストをDictionaryで取得
			ItemDictionary lsit = this.GetTypeDictionary(type);
			List<ItemModel> valueList = new List<ItemModel>(lsit.Values);
			// Sorts ascending by DisplayOrder and returns a new array, leaving the dictionary
			// untouched.
			valueList.Sort(SortFunctionDisplayOrder);
			return valueList.ToArray();
		}

		static int SortFunctionDisplayOrder(ItemModel x, ItemModel y)
		{
			return x.DisplayOrder - y.DisplayOrder;
		}

		/// <summary>
		/// プレゼントをモデルリストに追加する
		/// </summary>
		public void AddPresent(ItemData data)
		{
			ItemModel model = this.GetItemModel(data.Type, data.Id);
			if (model == null)
			{
				model = new ItemModel(data);
				this.GetTypeDictionary(data.Type).Add(data.Id, model);
			}
			// Applied both to a freshly created model and to an existing one, so the incoming data
			// overwrites the stored values.
			model.SetCommonItemData(data);
		}

		/// <summary>
		/// 特殊なアイテムモデルを生成
		/// </summary>
		/// <returns></returns>
		public static ItemModel CreateImportantItem(ImportantItem item, int quantity)
		{
			// Splits the packed value: a right shift by 16 gives the type and a mask of 0xFFFF
			// gives the id. For 196613 that is type 3 and id 5.
			int typeId = (int)item;
			int type = (typeId >> 0x10);
			int id = typeId & 0xFFFF;

			return new ItemModel(type, id, quantity, null);
		}

		/// <summary>
		/// IDから特殊なアイテムモデルをアイテムマネージャから探す
		/// </summary>
		public ItemModel GetItemModel(ImportantItem item)
		{
			int typeId = (int)item;
			int type = (typeId >> 0x10);
			int id = typeId & 0xFFFF;

			//アイテムがすでにあるか
			ItemModel model = this.GetItemModel(type, id);

			//なかったら仮の値を入れて返す
			if (model == null)
			{
				// Registers the item with quantity 0, so this lookup never returns null.
				model = this.RegistItemQuantity(item, 0);
			}
			return model;
		}
		/// <summary>
		/// 特殊なアイテムの値を指定された値に上書きする
		/// </summary>
		/// <param name="impotantItem"></param>
		/// <param name="quantity">総数</param>
		/// <returns></returns>
		public ItemModel RegistItemQuantity(ImportantItem impotantItem, int quantity)
		{
			int typeId = (int)impotantItem;
			int type = (typeId >> 0x10);
			int id = typeId & 0xFFFF;

			ItemModel model = this.GetItemModel(type, id);
			if (model == null)
			{
				switch (impotantItem)
				{
					case ImportantItem.CurrencyMoney:
						// Only a newly created model gets its localized name from TextManager
						// here. Kinds not listed get no name.
						model = new ItemModel(type, id, quantity, TextManager.Get(VELBEVEX.Text.Common.Currency));
						break;
					case ImportantItem.CurrencyExchange:
						model = new ItemModel(type, id, quantity, TextManager.Get(VELBEVEX.Text.Common.ExChange));
						break;
					case ImportantItem.CurrencyFriend:
						model = new ItemModel(type, id, quantity, TextManager.Get(VELBEVEX.Text.Common.FriendPoint));
						break;
					case ImportantItem.TicketRetry:
						model = new ItemModel(type, id, quantity, TextManager.Get(VELBEVEX.Text.Common.RetryTicket));
						break;
					case ImportantItem.IngotFree:
					// The free, paid and total ingot items share one display name.
					case ImportantItem.IngotPay:
					case ImportantItem.IngotTotal:
						model = new ItemModel(type, id, quantity, TextManager.Get(VELBEVEX.Text.Common.Ingot));
						break;
					default:
						model = new ItemModel(type, id, quantity, null);
						break;
				}
				this.GetTypeDictionary(type).Add(id, model);
			}

			// Sets the stored quantity to this value instead of adding to it, including for a
			// model that already existed.
			model.SetQuantity(quantity);

			return model;
		}

		public int GetItemQuantity(ImportantItem type)
		{
			ItemModel item = SingletonClass<ItemManager>.Instance.GetItemModel(type);
			// Registers the item with quantity 0 if it is missing, so this reads 0 rather than
			// throwing.
			return item.Quantity;
		}

		public int GetItemId(ImportantItem item)
		{
			int id = (int)item;
			return (id & 0xFFFF);
		}

		/// <summary>
		/// ItemDataからItemModelの配列を生成して返す
		/// </summary>
		public static ItemModel[] CreateItemArray(VELBEVEX.Network.Common.ItemData[] datas)
		{
			// Null or empty input returns an empty array, never null. The models built here are
			// not stored in the manager.
			if (datas == null || datas.Length == 0) return new ItemModel[0];

			ItemModel[] array = new ItemModel[datas.Length];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = new ItemModel(datas[i]);
			}

			return array;
		}

		public static ImportantItem GetImpotantItemId(ItemModel model)
		{
			// Reverses the packing, e.g. type 3 and id 5 give 196613. Ids that do not fit in 16
			// bits overlap the type bits.
			return (ImportantItem)((model.Type << 0x10) | model.Id);
		}
	}
}
