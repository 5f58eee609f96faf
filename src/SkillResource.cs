/*
 * Asset holding a skill's id, name, description and icon, set in the inspector and exposed
 * read-only.
 */
using UnityEngine;

namespace Marine
{
    [CreateAssetMenu(menuName = "ScriptableObject/BasicAssets/SkillResource")]
    public class SkillResource : ScriptableObject, IResourceCreater
    {
        [SerializeField]
        private int id;
        public int Id { get { return id; } }

        [SerializeField]
        private string name;
        /// <summary>
        /// Returns the serialized name field, not the asset's Object.name.
        /// </summary>
        public string Name { get { return name; } }

        [SerializeField]
        private string description;
        public string Description { get { return description; } }

        [SerializeField]
        private Sprite itemIcon;
        /// <summary>
        /// Exposes the serialized itemIcon field under the name BookIcon.
        /// </summary>
        public Sprite BookIcon { get { return itemIcon; } }
    }
}
