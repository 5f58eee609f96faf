/*
 * Wraps one formation: an id, a HateIds array, and a formation resource fetched from the game
 * manager's basic assets. The name, description and small icon properties read through to that
 * resource. Every constructor sets MasterId before the resource lookup, because the lookup uses
 * it.
 */
using static VELBEVEX.Network.Common.MasterData;
using UnityEngine;

namespace Marine
{
    public class FormationModel
	{
		static int debugId = 0;

		public FormationModel()
		{
			// Each parameterless construction bumps the shared counter and uses it as the id, so
			// instances get ids 1, 2, 3 and so on, with a fixed six-entry HateIds.
			debugId++;
			MasterId = debugId;
			HateIds = new int[] { 10, 0, 30, 0, 10, 0 };
            FormationResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetFormation(MasterId);
		}

		public FormationModel(FormationData formation)
		{
			MasterId = formation.Id;
			HateIds = formation.HateIds;
            FormationResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetFormation(MasterId);
        }

        public FormationModel(int id) {
            MasterId = id;
            // The id is also the index into the master model's formation list, so it must be in
            // range there.
            HateIds = SingletonClass<GameModel>.Instance.MasterModel.FormationModelList[id].HateIds;
            FormationResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetFormation(MasterId);
        }

        public int MasterId { get; private set; }

		public int[] HateIds { get; private set; }

        public string FormationName {
            get {
                return FormationResource.FormationName;
            }
        }
        
		public string Description {
			get {
				return FormationResource.Description;
			}
		}

        FormationResource FormationResource { get; set; }

        public Sprite FormationIconSmall {
            get {
                return FormationResource.IconSmall;
            }
        }
	}
}
