// Stand-in for the ProCamera2D camera plugin: src/ only imports its namespace, so this empty component is
// all there is.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2D : MonoBehaviour
	{
	}
}
