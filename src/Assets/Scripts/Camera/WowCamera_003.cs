using UnityEngine;

// Camera orbitale qui suit sa cible (target + targetOffset) a une distance reglable,
// tournee a la souris (bouton droit) quand allowMouseInputX / allowMouseInputY le permettent,
// et qui revient doucement derriere la cible quand on la deplace au clavier
public class WowCamera_003 : MonoBehaviour
{
	public Transform target;
	public Vector3 targetOffset = new Vector3 (0f, 1.5f, 0f);

	public float distance = 5.0f;
	public float minDistance = 1.0f;
	public float maxDistance = 20.0f;
	public float zoomRate = 10.0f;

	public bool allowMouseInputX = true;
	public bool allowMouseInputY = true;
	public float xSpeed = 200.0f;
	public float ySpeed = 200.0f;
	public float yMinLimit = -30f;
	public float yMaxLimit = 80f;
	public float angle_initial = 15f;
	public float rotationDampening = 3.0f;

	private float xDeg = 0.0f;
	private float yDeg = 15.0f;
	private float distance_initiale;

	void Awake ()
	{
		distance_initiale = distance;
		yDeg = angle_initial;
	}

	void Start ()
	{
		init_pos_camera ();
	}

	void LateUpdate ()
	{
		if (target == null)
			return;

		if (Input.GetMouseButton (1)) {
			if (allowMouseInputX)
				xDeg += Input.GetAxis ("Mouse X") * xSpeed * 0.02f;
			if (allowMouseInputY)
				yDeg -= Input.GetAxis ("Mouse Y") * ySpeed * 0.02f;
		} else if (Input.GetAxis ("Vertical") != 0f || Input.GetAxis ("Horizontal") != 0f) {
			xDeg = Mathf.LerpAngle (xDeg, target.eulerAngles.y, rotationDampening * Time.deltaTime);
		}
		yDeg = Mathf.Clamp (yDeg, yMinLimit, yMaxLimit);
		zoom_in_out (Input.GetAxis ("Mouse ScrollWheel") * zoomRate);
		placer_camera ();
	}

	private void placer_camera ()
	{
		Quaternion rotation = Quaternion.Euler (yDeg, xDeg, 0f);
		transform.rotation = rotation;
		transform.position = target.position + targetOffset - rotation * Vector3.forward * distance;
	}

	// delta > 0 : rapprocher, delta < 0 : eloigner
	public void zoom_in_out (float delta)
	{
		distance = Mathf.Clamp (distance - delta, minDistance, maxDistance);
	}

	public float get_zoom_value ()
	{
		return distance;
	}

	public void zoomer_maximum ()
	{
		distance = maxDistance;
	}

	public void zoomer_to_value (float valeur)
	{
		distance = Mathf.Clamp (valeur, minDistance, maxDistance);
	}

	// replace la camera derriere la cible
	public void init_pos_camera ()
	{
		yDeg = angle_initial;
		distance = distance_initiale;
		if (target != null) {
			xDeg = target.eulerAngles.y;
			placer_camera ();
		}
	}
}
