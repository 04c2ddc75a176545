/*
 * Lets the player drag a satellite within a box set by minX, maxX, minY and maxY, while limiting
 * its speed to maxSpeed. When the cursor gets ahead, the remaining target is stored and Update
 * finishes the move after the drag events stop. While it is held, the satellite lights up and
 * shows its guide lines. The particle scripts call its red and green sounds on contact.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class SatelliteScript : MonoBehaviour
{
    public int minX, maxX, minY, maxY;
    public int maxSpeed;
    /// <summary>
    /// hideLine keeps hiddenLine from showing until GameManagerScript.NextLevel clears it.
    /// </summary>
    public bool hideLine = true, isActive = true;

    public GameObject projectile;

    private Vector3 screenPoint;
    private Vector3 offset;
    /// <summary>
    /// Vector3.forward (z of 1) means there is no pending move, so Update ignores any target with a
    /// z of 1.
    /// </summary>
    private Vector3 desiredPosition;

    public GameObject rightLine, leftLine, hiddenLine;
    private GameObject satelliteLight;
    public GameObject redAudio, greenAudio;
    private AudioSource redAudioSource, greenAudioSource;
    // Start is called before the first frame update
    void Start()
    {
        desiredPosition = Vector3.forward;
        // The satellite's light must be its first child.
        satelliteLight = transform.GetChild(0).gameObject;
        satelliteLight.SetActive(false);
        HideLines();
        redAudioSource = redAudio.GetComponent<AudioSource>();
        greenAudioSource = greenAudio.GetComponent<AudioSource>();
        redAudioSource.Stop();
        greenAudioSource.Stop();
    }

    // Update is called once per frame
    void Update()
    {
        if (desiredPosition.z != 1){
            // Within one frame's step the satellite snaps to the target and clears it. For
            // example, maxSpeed 10 with a frame time of 0.02 gives a step of 0.2 units.
            if ((desiredPosition - transform.position).magnitude > Time.deltaTime * maxSpeed){
                transform.position = Vector2.MoveTowards(transform.position, desiredPosition, Time.deltaTime * maxSpeed);
            } else {
                transform.position = desiredPosition;
                desiredPosition = Vector3.forward;
            }
        }
    }

    void OnMouseDown(){
        // Keeps the satellite's screen depth, so mouse positions convert back to world points on
        // the satellite's plane.
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        // The offset keeps the spot that was clicked under the cursor instead of jumping the
        // centre to it.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        // A new grab cancels any move still pending from the last drag.
        desiredPosition = Vector3.forward;
        satelliteLight.SetActive(true);
        ShowLines();
    }

    private void OnMouseDrag(){
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        // Clamps the target into the allowed box before the move.
        if (curPosition.x < minX){
            curPosition.x = minX;
        } else if (curPosition.x > maxX){
            curPosition.x = maxX;
        }
        if (curPosition.y < minY){
            curPosition.y = minY;
        } else if (curPosition.y > maxY){
            curPosition.y = maxY;
        }
        // When the target is more than one frame's step away, the satellite moves one step and
        // leaves the rest in desiredPosition for Update. Otherwise it lands exactly on the target.
        if ((curPosition - transform.position).magnitude > Time.deltaTime * maxSpeed){
            desiredPosition = curPosition;
            transform.position = Vector2.MoveTowards(transform.position, desiredPosition, Time.deltaTime * maxSpeed);
        } else {
            transform.position = curPosition;
            desiredPosition = Vector3.forward;
        }
    }

    void OnMouseUp(){
        satelliteLight.SetActive(false);
        HideLines();
    }

    void ShowLines(){
        // Each line is optional, so an unassigned one is skipped.
        if (rightLine != null)
            rightLine.SetActive(true);
        if (leftLine != null)
            leftLine.SetActive(true);
        // hiddenLine appears only after NextLevel has cleared hideLine.
        if (hiddenLine != null && !hideLine)
            hiddenLine.SetActive(true);
    }

    void HideLines(){
        if (rightLine != null)
            rightLine.SetActive(false);
        if (leftLine != null)
            leftLine.SetActive(false);
        // hiddenLine is hidden whatever hideLine is set to.
        if (hiddenLine != null)
            hiddenLine.SetActive(false);
    }

    public void PlayRedSound(){
        redAudioSource.Play();
    }

    public void PlayGreenSound(){
        greenAudioSource.Play();
    }
}
