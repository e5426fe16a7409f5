/*
 * Places a floating name label over either a taggable data point or a scene Body. Each frame,
 * Update converts the point into the 3D galaxy camera's viewport and moves the label to the
 * matching point of the UI camera. The label is hidden when tags are off, when the point is behind
 * the camera, or when a ray through it hits a collider on the "3D" layer. SetAlpha ties visibility
 * and clickability to opacity, and FitCollider sizes the click box to the printed caption width.
 */
using UnityEngine;

public class TagItem : MonoBehaviour {


		public TaggableData target;
		public Body body;
		public bool isStar = false;

		public UILabel lblCaption;
		public BoxCollider lblCaptionCollider;

		int mask = 0;

		void Awake()
		{
			// Builds a bitmask for the raycasts, so only colliders on the "3D" layer can hide a
			// tag.
			mask = 1 << LayerMask.NameToLayer( "3D" );
		}

		public void Init( TaggableData target, bool isStar )
		{
			this.body = null;

			this.target = target;
			this.isStar = isStar;
			lblCaption.text = target.caption;
			transform.position = target.pos3D;

			name = target.caption;

			SetAlpha( 1 );
			FitCollider();
		}

		public void Init( Body body )
		{
			this.body = body;
			target = null;

			lblCaption.text = body.name;
			transform.position = body.transform.position;

			name = body.name;

			lblCaption.alpha = 1;
			lblCaptionCollider.enabled = true;
			SetAlpha( 1 );

			// The collider is fitted while the label is at full alpha and active. The tag is then
			// left fully transparent, with its label inactive and its collider disabled.
			FitCollider();
			SetAlpha( 0 );
		}

		public void FitCollider()
		{

			// Loads this label's settings into NGUIText so that CalculatePrintedSize measures with
			// this label's font and size.
			lblCaption.UpdateNGUIText();

			var size = lblCaptionCollider.size;
			var printedSize = NGUIText.CalculatePrintedSize( lblCaption.text );
			// Only the width follows the text; height and depth keep their previous values.
			lblCaptionCollider.size = new Vector3( printedSize.x, size.y, size.z );
		}

		public void SetAlpha( float value )
		{
			lblCaption.alpha = value;
			// With alpha 0.2 the label is deactivated. With 0.5 it is shown but its collider stays
			// off. Only exactly 1 enables clicks.
			lblCaption.gameObject.SetActive( value > 0.25f );
			lblCaptionCollider.enabled = value == 1;

		}

		void Update()
		{
			// Labels switched off in the settings hide every tag.
			if ( !Settings.me.showTags )
			{
				lblCaption.gameObject.SetActive( false );
				return;
			}
			Camera cam = GalaxyManager.me.cam3D;
			if ( target != null )
			{
				Vector3 p3d = target.pos3D;

				if ( isStar )
				{
					// This offset drops the star label below the star and is larger when the
					// camera is close. The squared distance minus 4 is capped at 30. A squared
					// distance of 4 gives 0.13 + 0.035 = 0.165, and 34 or more gives 0.035.
					float magOffset = (1-Mathf.Min( 30, (p3d- cam.transform.position).sqrMagnitude - 4 )/30) * 0.13f + 0.035f;
					// Pushes the point away from the orbit camera by starfieldScale times
					// starfieldMultiplier, then applies the downward offset.
					p3d += (p3d - OrbitCam.me.transform.position)* (GalaxyManager.starfieldScale * GalaxyManager.starfieldMultiplier) + new Vector3( 0, -magOffset, 0);
				}

				p3d = cam.WorldToViewportPoint( p3d );

				// behind camera
				if ( p3d.z < 0 )
				{
					lblCaption.gameObject.SetActive( false );
					return;
				}

				RaycastHit hit;
				var ray = cam.ViewportPointToRay( p3d );

				// Any hit on a "3D" layer collider along this ray, within 100000 units, hides the
				// label.
				if ( Physics.Raycast( ray, out hit, 100000, mask ) )
				{
					lblCaption.gameObject.SetActive( false );
				}
				else
				{
					// Depth is dropped so that the UI camera places the label on its own plane at
					// the same viewport x and y.
					p3d.z = 0;

					if ( isStar )
					{
						// Star labels fade as starfieldScale rises. Through SetAlpha they
						// deactivate once it reaches 0.75 or more.
						SetAlpha( 1 - GalaxyManager.starfieldScale );
					}
					else
					{
						lblCaption.gameObject.SetActive( true );
					}
					transform.position = UICamera.mainCamera.ViewportToWorldPoint( p3d );
				}


			}
			else if ( body != null )
			{
				var p3d = body.transform.position;
				p3d = cam.WorldToViewportPoint( p3d );

				// behind camera
				if ( p3d.z < 0 )
				{
					lblCaption.gameObject.SetActive( false );
					return;
				}

				RaycastHit hit;
				var ray = cam.ViewportPointToRay( p3d );

				if ( Physics.Raycast( ray, out hit, 100000, mask ) )
				{
					lblCaption.gameObject.SetActive( false );
				}
				else
				{
					p3d.z = 0;

					lblCaption.gameObject.SetActive( true );
					// Body labels sit below the body, offset by its angularSize in UI world units.
					transform.position = UICamera.mainCamera.ViewportToWorldPoint( p3d ) + new Vector3( 0, -body.angularSize, 0 );
				}

			}
		}

}
