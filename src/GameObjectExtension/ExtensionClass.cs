/*
 * Assigns a Unity layer, looked up by name, to a component's GameObject and, by default, to its
 * descendants as well.
 */
using UnityEngine;

namespace GameObjectExtension
{
	public static class ExtensionClass
	{

        public static void SetLayer(this Component component ,string layerName,bool isRecursively = true)
        {
            if (isRecursively)
            {
                // The result includes the object's own Transform, and inactive children are left
                // out because includeInactive is not passed.
                var transforms = component.gameObject.GetComponentsInChildren<Transform>();
                foreach(var trans in transforms)
                {
                    trans.gameObject.layer = LayerMask.NameToLayer(layerName);
                }
            }
            else
            {
                component.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }
	}
}
