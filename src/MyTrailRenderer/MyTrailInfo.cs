/*
 * Holds the width and colour for one end of a trail. It is set through the constructor or the
 * Inspector and is read-only from code; MyTrailRendererInstance blends between two of these.
 */
using System;
using UnityEngine;

namespace Marine.MyTrailRenderer
{
    [Serializable()]
    public class MyTrailInfo
    {
        [SerializeField]
        private float trailWidth ;

        [SerializeField]
        private Color trailColor;

        public MyTrailInfo(float width , Color color)
        {
            this.trailWidth = width;
            this.trailColor = color;
        } 

        public float TrailWidth
        {
            get { return this.trailWidth; }
        }

        public Color TrailColor
        {
            get { return this.trailColor; }
        }

        
    }
}
