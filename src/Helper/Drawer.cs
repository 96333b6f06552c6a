/*
 * A debugging helper that creates a new object at a given position and draws a red circle of the
 * given radius around it with a LineRenderer. It returns that object.
 */
using UnityEngine;

namespace DevilDash.Helper
{
		public class Drawer
		{
				public static GameObject LogCircle (Vector3 position, float radius)
				{
						GameObject go = new GameObject ("CircoDebugger");				
						go.transform.position = position;
						
						AddCircle (go, radius);

						return go;
				}

				static void AddCircle (GameObject o, float r)
				{
						float steps = 0.1f;
						// Sized for one vertex per 0.1 radian step plus a closing vertex. 2π/0.1
						// is about 62.83, which rounds up to 63, plus 1 gives 64.
						int vertexCount = (int)Mathf.Ceil (2 * Mathf.PI / steps) + 1;
						LineRenderer lineRenderer = o.AddComponent<LineRenderer> ();
						lineRenderer.material = new Material (Shader.Find ("Particles/Additive"));
						lineRenderer.SetColors (Color.red, Color.red);
						lineRenderer.SetWidth (0.2F, 0.2F);
						lineRenderer.SetVertexCount (vertexCount);
						int current = 0;
						// Theta runs 0, 0.1, …, 6.2, which fills indices 0 to 62 and leaves index
						// 63 for the closing point.
						for (float theta = 0f; theta < (2 * Mathf.PI); theta += steps) {
								float x = r * Mathf.Cos (theta);
								float y = r * Mathf.Sin (theta);
								// Points are offset by the object's position, so the circle is
								// centred on it.
								Vector3 pos = new Vector3 (x, y, 0) + o.transform.position;  
								lineRenderer.SetPosition (current, pos);
								current++;
						}
						// The last vertex closes the circle on the first point.
						lineRenderer.SetPosition (current, new Vector3 (r, 0, 0) + o.transform.position);
				}
		}
}
