// Stand-in for LiquidVolumeFX's LiquidVolume, a liquid renderer effect: it only keeps the settings it is given.
using UnityEngine;

namespace LiquidVolumeFX
{
    public class LiquidVolume : MonoBehaviour
    {
        public float level;
        public float alpha = 1f;
        public float speed = 1f;
    }
}
