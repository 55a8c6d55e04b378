// Type-only stand-ins for plug-ins whose members no script calls: the camera-follow script, the
// game-data editor's item, the on-screen d-pad, and the image-effects namespace.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
}

namespace GameDataEditor
{
	public class GDEItemData
	{
	}
}

namespace CnControls
{
	public class DpadAxis : MonoBehaviour
	{
	}
}

namespace ImageEffects
{
}
