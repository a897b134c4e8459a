/*
 * Draws skid marks as one mesh of quads. AddSkidMark writes each section into a fixed ring of
 * maxMarks slots and links it to an earlier section by the index that caller got back from its
 * previous call, or -1 to start a new strip. It works out the section's left and right edge points
 * from its direction of travel, then sets a flag. LateUpdate rebuilds the MeshFilter's mesh only
 * when that flag is set, at most once per frame, from every section whose link passes its range
 * test.
 */
using UnityEngine;

public class SkidmarkCS : MonoBehaviour
{
	public int maxMarks;
	public float markWidth;
	public float groundOffset;
	public float minDistance;

	int indexShift = 0;
	int numMarks = 0;
	/// <summary>
	/// Ring of reusable sections, filled in Awake; slot for index n is n % maxMarks, so maxMarks
	/// must be above zero.
	/// </summary>
	markSection[] skidmarks = null;
	bool updated = false;
	/// <summary>
	/// lastIndex holds the earlier section's running index, not its slot; -1 marks the first
	/// section of a strip, which forms no quad of its own.
	/// </summary>
	private class markSection
	{
		public Vector3 pos = Vector3.zero;
		public Vector3 normal = Vector3.zero;
		public float intensity = 0;
		public Vector4 tangent = Vector4.zero;
		public Vector3 posl = Vector3.zero;
		public Vector3 posr = Vector3.zero;
		public int lastIndex = 0;
	}

	void Awake()
	{
		skidmarks = new markSection[maxMarks];
		for ( int i = 0; i < maxMarks; i++ )
		{
			skidmarks[i] = new markSection();
		}
		
		if( this.GetComponent<MeshFilter>().mesh == null )
		{
			GetComponent<MeshFilter>().mesh = new Mesh();	
		}
	}

	// Returns latest index of added skidmark. If invalid, returns -1.
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		// Intensity above 1 is clamped. A negative value stores nothing, leaves the counter
		// unchanged and returns -1.
		if ( intensity > 1.0f )
		{
			intensity = 1.0f;
		}

		if ( intensity < 0 )
		{
			return -1;
		}
		
		// With maxMarks 100 and numMarks 250, this writes slot 50 and overwrites the section added
		// as index 150.
		markSection curr = skidmarks[numMarks%maxMarks];	
		curr.pos = pos+normal*groundOffset;
		curr.normal = normal;
		curr.intensity = intensity;
		curr.lastIndex = lastIndex;
		if ( lastIndex != -1 )
		{
			markSection lastSkid = skidmarks[lastIndex%maxMarks];

			Vector3 dir = curr.pos-lastSkid.pos;
			// The cross product of travel direction and ground normal points sideways along the
			// ground, and each edge sits half the width out from the centre.
			Vector3 newDir = Vector3.Cross(dir, normal).normalized;
			curr.posl = curr.pos + newDir *markWidth*0.5f;
			curr.posr = curr.pos - newDir *markWidth*0.5f;
			curr.tangent = new Vector4(newDir.x, newDir.y, newDir.z, 1.0f); 
			// The first section of a strip had no direction when it was added, so it takes this
			// section's tangent, and its edges are set across it.
			if ( lastSkid.lastIndex == -1 )
			{
				lastSkid.tangent = curr.tangent;
				lastSkid.posl = (lastSkid.pos + newDir *markWidth*0.5f);
				lastSkid.posr = (lastSkid.pos - newDir *markWidth*0.5f);
			}
			
		}
	
		numMarks++;
		updated= true;

		// Returns the running index, which the caller passes back as lastIndex for the next
		// section of the same strip.
		return numMarks-1;
	}

	void LateUpdate()
	{
		if ( !updated )
			return;
		updated = false;
		Mesh mesh = this.GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		

		int numActuallyUsed = 0;
		// Scans only filled slots. A section counts when it has a link and that link exceeds
		// numMarks - maxMarks; for maxMarks 100 and numMarks 250, lastIndex must be above 150.
		for ( int i = 0; i < numMarks && i < maxMarks; i++ )
		{
			if ( skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks )
			{
				numActuallyUsed++;
			}
		}

		// The first pass only counts, so these arrays can be sized exactly before the second pass
		// fills them.
		Vector3[] verts = new Vector3[numActuallyUsed*4];
		Vector3[] normals = new Vector3[numActuallyUsed*4];
		Vector4[] tangents = new Vector4[numActuallyUsed*4];
		Color[] colors = new Color[numActuallyUsed*4];
		Vector2[] uvs = new Vector2[numActuallyUsed*4];
		int[] indices = new int[numActuallyUsed*6];
		numActuallyUsed = 0;
		for ( int index = 0; index < numMarks && index < maxMarks; index++ )
		{
			if ( skidmarks[index].lastIndex != -1 && skidmarks[index].lastIndex > numMarks - maxMarks )
			{
				markSection curr = skidmarks[index];
				markSection last = skidmarks[curr.lastIndex%maxMarks];
				// Each quad runs from the earlier section's edges to this section's edges.
				verts[numActuallyUsed*4+0] = last.posl;
				verts[numActuallyUsed*4+1] = last.posr;
				verts[numActuallyUsed*4+2] = curr.posl;
				verts[numActuallyUsed*4+3] = curr.posr;
				

				normals[numActuallyUsed*4+0] = last.normal;
				normals[numActuallyUsed*4+1] = last.normal;
				normals[numActuallyUsed*4+2] = curr.normal;
				normals[numActuallyUsed*4+3] = curr.normal;

				tangents[numActuallyUsed*4+0] = last.tangent;
				tangents[numActuallyUsed*4+1] = last.tangent;
				tangents[numActuallyUsed*4+2] = curr.tangent;
				tangents[numActuallyUsed*4+3] = curr.tangent;

				// Colour is black, and the section's intensity goes into alpha.
				colors[numActuallyUsed*4+0] = new Color(0,0,0, last.intensity);
				colors[numActuallyUsed*4+1] = new Color(0,0,0, last.intensity);
				colors[numActuallyUsed*4+2] = new Color(0,0,0, curr.intensity);
				colors[numActuallyUsed*4+3] = new Color(0,0,0, curr.intensity);

				// U runs across the mark and V along it, so every quad maps the full texture.
				uvs[numActuallyUsed*4+0] = new Vector2(0, 0);
				uvs[numActuallyUsed*4+1] = new Vector2(1, 0);
				uvs[numActuallyUsed*4+2] = new Vector2(0, 1);
				uvs[numActuallyUsed*4+3] = new Vector2(1, 1);

				// The two triangles use corners 0,2,1 and 2,3,1; that order sets which face is
				// front.
				indices[numActuallyUsed*6+0] = numActuallyUsed*4;
				indices[numActuallyUsed*6+2] = numActuallyUsed*4+1;
				indices[numActuallyUsed*6+1] = numActuallyUsed*4+2;

				indices[numActuallyUsed*6+3] = numActuallyUsed*4+2;
				indices[numActuallyUsed*6+5] = numActuallyUsed*4+1;
				indices[numActuallyUsed*6+4] = numActuallyUsed*4+3;
				numActuallyUsed++;
			}
		}
		
		// Vertices go in before triangles, because triangle indices are checked against the vertex
		// count of the cleared mesh.
		mesh.vertices = verts;
		mesh.normals = normals;
		mesh.tangents = tangents;
		mesh.triangles = indices;
		mesh.colors = colors;
		mesh.uv = uvs;
	}
}
