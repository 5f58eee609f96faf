/*
 * Lists header states; Open is 0, so it is the default.
 */
using UnityEngine;

namespace Marine.Menu
{
    public enum HeaderState
    {
        Open,
        Close,
        Hide,
    }
}
