/*
 * Marks a transform to be drawn as a trail. On Start it registers with the shared
 * MyTrailRendererInstance, which records its position every frame, and it unregisters on destroy.
 * maxTrailLength sizes the point buffer and is only read at registration.
 */
using UnityEngine;

namespace Marine.MyTrailRenderer
{
    public class MyTrailRenderer : MonoBehaviour
    {
        [SerializeField]
        private int maxTrailLength = 30;
        [SerializeField]
        private MyTrailInfo firstTrail = new MyTrailInfo(0.1f, new Color(1,1,1,1));
        [SerializeField]
        private MyTrailInfo lastTrail = new MyTrailInfo(0.1f, new Color(1, 1, 1, 1));

        public int MaxTrailLength
        {
            get { return this.maxTrailLength; }
        }

        public MyTrailInfo FirstTrail
        {
            get { return this.firstTrail; }
        }

        public MyTrailInfo LastTrail
        {
            get { return this.lastTrail; }
        }

        private void Start()
        {
            MyTrailRendererInstance.Instance.RegisterRenderer(this);
        }

        private void OnDestroy()
        {
            MyTrailRendererInstance.Instance.UnRegisterRenderer(this);
        }
    }
}
