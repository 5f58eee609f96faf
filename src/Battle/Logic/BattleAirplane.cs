/*
 * Holds an airplane's country and type, fixed at construction, and maps the pair to a model index.
 */
using MsgPack.Serialization;
using System;

namespace Marine.Battle.Logic
{
	[Serializable]
	public class BattleAirplane
	{
		private int countryId;
		private int airplaneType;

		public BattleAirplane(int countryId, int airplaneType)
		{
			this.countryId = countryId;
			this.airplaneType = airplaneType;
		}

		public int CountryId
		{
			get
			{
				return countryId;
			}
		}

		public int AirplaneType
		{
			get
			{
				return airplaneType;
			}
		}

		public int ModelIndex
		{
			get
			{
				// Type gives the tens digit and country the units: country 0 adds 0, 1 adds 3, 2
				// adds 1, 3 adds 2, and any other country gives 11. For example, type 1 with
				// country 1 gives 13.
				var type = airplaneType * 10;
				switch (countryId)
				{
					case 0:
						break;
					case 1:
						type += 3;
						break;
					case 2:
						type += 1;
						break;
					case 3:
						type += 2;
						break;
					default:
						type = 11;
						break;
				}
				// Any result outside 0–3 and 10–13 falls back to 11, so type 2 with country 0 (20)
				// becomes 11.
				if (type != 0 && type != 10 && type != 1 && type != 2 && type != 3 && type != 11 && type != 12 && type != 13)
				{
					type = 11;
				}
				return type;
			}
		}
	}
}
