/*
 * Redraws the sprite's mesh every frame as a pie-shaped fan covering progress percent of a full
 * circle. Start caches the original mesh's bounds and UV box, and Circle maps a centre vertex plus
 * rim vertices onto the ellipse inscribed in both.
 */
using UnityEngine;

[System.Serializable]
public class progressbar : MonoBehaviour
{
	public Mesh mesh;
	public tk2dBaseSprite spr;
	public int segments=200;
	public float progress=100;
	public bool inverted;
	Vector3 center;
	float width;  
	float height;
	float[] xx;
	float[] yy;
	float uv_width;  
	float uv_height; 
	Vector2 uv_center;
	
	public void Start()
	{  
		spr=(tk2dBaseSprite)(GetComponent(typeof(tk2dBaseSprite)));
		mesh=((MeshFilter)GetComponent(typeof(MeshFilter))).mesh; 

		center=mesh.bounds.center;
		// Extents are half-sizes, so the unit circle scaled by them reaches the quad's edges.
		width=mesh.bounds.extents.x;
		height=mesh.bounds.extents.y;

		xx = new float[]{ mesh.uv[0].x,mesh.uv[1].x,mesh.uv[2].x,mesh.uv[3].x };
		yy = new float[]{ mesh.uv[0].y,mesh.uv[1].y,mesh.uv[2].y,mesh.uv[3].y  }; 
		uv_width=Mathf.Max(xx)-Mathf.Min(xx);
		uv_height=Mathf.Max(yy)-Mathf.Min(yy);
		uv_center=new Vector2(Mathf.Min(xx)+uv_width/2f,Mathf.Min(yy)+uv_height/2f);
    }
	public void Circle()
	{ 
		progress=Mathf.Clamp(progress,0,100);
		segments=Mathf.Clamp(segments,3,400);
		float fsegments=(float)segments;
		int i;
		Vector3[] vertices;
		Vector3[] normals;
		Color[] colors;
		Vector2[] uvs;
		int[] triangles;
		
		float segm=360f/fsegments;
		// Truncates: with 200 segments and progress 50, 100 segments are drawn, and progress below
		// 0.5 draws nothing.
		int segments_draw=(int)(fsegments*progress/100f); 
		vertices = new Vector3[segments_draw+2];
		normals = new Vector3[segments_draw+2];
		colors = new Color[segments_draw+2];
		uvs = new Vector2[segments_draw+2]; 
		triangles = new int[(segments_draw)*3]; 
		vertices[0] = center; 
		uvs[0] = uv_center ;

		// Starts at the top (angle 0 gives x 0, y 1) and runs clockwise, or counter-clockwise when
		// inverted mirrors x.
		for (i=1;i<=segments_draw+1;i++)
		{ 
			float x=Mathf.Sin(((float)(i-1))*segm*Mathf.PI/180f);
			float y=Mathf.Cos(((float)(i-1))*segm*Mathf.PI/180f); 
			if(inverted) x*=(-1);
			vertices[i]=new Vector3(x*width,y*height)+center;
			uvs[i]=new Vector2(uv_center.x+x*uv_width/2f,uv_center.y+y*uv_height/2f); 
			// The final rim vertex only closes the previous triangle, so this skips it.
			if((i-1)*3+2<triangles.Length)
			{
				triangles[(i-1)*3]=0;
				if(inverted)
				{ 
					// Swapping the two rim indices reverses winding to match the mirrored x.
					triangles[(i-1)*3+1]=i+1; 
					triangles[(i-1)*3+2]=i+0; 
				}
			  else
				{ 
					triangles[(i-1)*3+1]=i+0; 
					triangles[(i-1)*3+2]=i+1; 
				}
			} 
		}
		for (i=0;i<normals.Length;i++)
		{ normals[i]=Vector3.up;
		  colors[i]=spr.color;
		}
		mesh.Clear(); 
		mesh.vertices=vertices; mesh.triangles=triangles; mesh.uv=uvs; mesh.colors=colors; mesh.normals=normals; 
	}
	public void Update() => Circle();
}
