/*
 * A tortilla tile with one or two layers loses a layer per explosion and, once none remain, is
 * collected. Its chips fly to the target; the first arrival fires the collection callback, and the
 * last one destroys the tile or resets the chips.
 */
using UnityEngine;
using Baklava;
using Holoville.HOTween;

public class TortillaTile : Tile {

	public GameObject firstLayer, secondLayer;

	public GameObject[] chips;
	private Vector3[] initialChipPositions;

	private int layersLeft;

	void Start()
	{
		// Captures three chip start positions, used to reset the chips when the tile survives.
		initialChipPositions = new Vector3[] {chips[0].transform.position, chips[1].transform.position, chips[2].transform.position};
	}

	public override void ExplosionOnTile(int chainLength) {
		layersLeft -= 1;

		// all tiles have minimum 1 layer
		if (tileDescriptor.numLayers == 2) {
			secondLayer.SetActive(false);
		}
	}

	public override bool ShouldCollect()
	{
		return layersLeft <= 0;
	}

	public override void PlayRemoveAnimation(Vector3 collectionTarget, PieceCollected callback) {
		if (layersLeft <= 0) {
			// hide the layer
			firstLayer.SetActive(false);
		}

		CollectionComplete += callback;
		
		for (int i = 0; i < chips.Length; i++) {

			chips[i].SetActive(true);

			TweenParms tp = new TweenParms().Prop("position", collectionTarget, false).
				Ease(EaseType.Linear).Delay(0.15f * i).OnComplete(gameObject, "ChipJourneyEnded", i);
			HOTween.To(chips[i].transform, 0.3f, tp);
		}

		AudioManager audioManager = UIController.shared.audioManager;
		audioManager.PlaySound(audioManager.chipBreaks[0]);
	}

	public override void PlayRemoveAnimation()
	{
		AudioManager audioManager = UIController.shared.audioManager;
		audioManager.PlaySound(audioManager.chipBreaks[1]);
		
		if (ShouldCollect()) {
			Destroy(gameObject);
		}
	}

	void ChipJourneyEnded(int i) {
		// hide this chip
		chips[i].SetActive(false);
		// Cleared after the first call, so the callback fires once per removal though every chip
		// arrives here.
		if (CollectionComplete != null) {
			CollectionComplete(this);
			CollectionComplete = null;
		}

		if (i == chips.Length-1) {
			// all chips completed their journey
			if (ShouldCollect()) {
				Destroy(gameObject);
			} else {
				// reset chip positions and make them inactive
				for (int j = 0; j < chips.Length; j++) {
					chips[j].transform.position = initialChipPositions[j];
					chips[j].SetActive(false);
				}
			}
		}
	}

	public override void LoadTile(TileDescriptor descriptor) {
		tileDescriptor = descriptor;
		layersLeft = descriptor.numLayers;
		if (tileDescriptor.numLayers <= 1) { // layers begin at 1
			secondLayer.SetActive(false);
		}
	}
}
