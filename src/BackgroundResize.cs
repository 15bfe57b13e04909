/*
 * Scales the attached sprite to fill the main orthographic camera's view, once in Start and then
 * on every FixedUpdate while ExecuteOnUpdate is set. Resize divides the visible world width and
 * height by the sprite's bounds size, either stretching to fit or keeping the aspect ratio.
 */
using UnityEngine;

public class BackgroundResize : MonoBehaviour 
{
	private bool KeepAspectRatio = false;
	public bool ExecuteOnUpdate = true;
	
	void Start()
	{
		Resize(KeepAspectRatio);
	}
	
	void FixedUpdate()
	{
		if (ExecuteOnUpdate)
		{
			Resize(KeepAspectRatio);
		}
	}	
	
	private void Resize(bool keepAspect = false)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		transform.localScale = new Vector3(1, 1, 1);
		
		float width = spriteRenderer.sprite.bounds.size.x;
		float height = spriteRenderer.sprite.bounds.size.y;
		
		float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
		// Width comes from the screen aspect: orthographicSize 5 gives height 10, and a 1920x1080
		// screen gives width about 17.78.
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		
		Vector3 scale = new Vector3(1, 1, 1);
		
		if (keepAspect)
		{
			// keep aspect ratio
			Vector2 imgAspectRatio = new Vector2(width / height, height / width);
			
			// The larger ratio wins, so the image covers the screen and overflows on the other
			// axis.
			if ((worldScreenWidth / width) > (worldScreenHeight / height))
			{
				scale.x = worldScreenWidth / width;
				scale.y = scale.x * imgAspectRatio.y;
			}
			else
			{
				scale.y = worldScreenHeight / height;
				scale.x = scale.y * imgAspectRatio.x;	
			}
		}
		else
		{
			scale.x = worldScreenWidth / width;
			scale.y = worldScreenHeight / height;
		}
		
		transform.localScale = scale;
	}
}
