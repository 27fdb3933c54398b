// Stand-in for the Mobile Touch Camera asset (BitBenderGames): there is no touch input here, so it
// only keeps the zoom range and pan limits that src/ sets; CamZoom is the camera's field of view.
using UnityEngine;

namespace BitBenderGames
{
	public class MobileTouchCamera : MonoBehaviour
	{
		public float CamZoomMin { get; set; }
		public float CamZoomMax { get; set; }
		public Vector2 BoundaryMin { get; set; }
		public Vector2 BoundaryMax { get; set; }

		public float CamZoom
		{
			get { return GetComponent<Camera>().fieldOfView; }
			set { GetComponent<Camera>().fieldOfView = value; }
		}
	}

	public class TouchInputController : MonoBehaviour { }
}
