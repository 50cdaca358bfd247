/*
 * Shows a level's stars. They either appear at once or are revealed one by one, half a second
 * apart. Each reveal spawns a particle at the star's on-screen spot and plays that star's sound.
 */
using UnityEngine;
using Baklava;

public class StarDisplay : MonoBehaviour {
	public GameObject[] stars;
	public GameObject starParticle;

    public bool animateStars = true;

    private int numStars = -1;

	public void SetNumStars(int aNumStars) {
		int numStarsUI = stars.Length;

        numStars = aNumStars;

        if(animateStars) {
			float animateInterval = 0.5f;

            // Star one starts now, star two after 0.5 s and star three after 1.0 s. Counts above
            // three still animate only three stars.
            if(numStars >= 1) {
                AnimateStarOne();
            }

            if(numStars >= 2) {
				Invoke("AnimateStarTwo", animateInterval);
			}

            if(numStars >= 3) {
				Invoke("AnimateStarThree", animateInterval * 2);
			}
        } else {
            // Turns on the first numStars star objects at once, with no particles or sound.
            for(int i = 0 ; i < numStars; i++)
				stars[i].SetActive(true);
        }
	}

	void AnimateStar(int i)
	{
		GameObject p = (GameObject)Instantiate(starParticle);
		// Draws the particle in the FrontUI sorting layer with order 10, on object layer 9.
		p.GetComponent<Renderer>().sortingLayerName = "FrontUI";
		p.GetComponent<Renderer>().sortingOrder = 10;
		p.layer = 9;
		
		Vector3 uiPos = stars[i].transform.position;

		Camera uiCamera = UIController.shared.UICamera();
		Camera mainCamera = UIController.shared.MainCamera();
		
		// Converts the star's position from UI camera space to a screen point and then into main
		// camera world space, so the particle lines up on screen with the star.
		p.transform.position = mainCamera.ScreenToWorldPoint(uiCamera.WorldToScreenPoint(uiPos));
		
		stars[i].SetActive(true);

		AudioManager audioManager = UIController.shared.audioManager;
		// Plays the sound clip at index i in levelStar, so each star has its own sound.
		audioManager.PlaySound(audioManager.levelStar[i]);
	}

	void AnimateStarOne()
	{
		AnimateStar(0);
	}
	
	void AnimateStarTwo()
	{
		AnimateStar(1);
	}
	
	void AnimateStarThree()
	{
		AnimateStar(2);
	}
}
