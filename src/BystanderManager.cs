/*
 * Spawns a round's crowd from a blueprint and tracks which members are still alive. Each death is
 * passed on to GameController, and GameController is told when none are left. makeNewBystanders
 * must run before the other calls, because it creates the lists they use.
 */
using UnityEngine;
using System.Collections.Generic;

public class BystanderManager : MonoBehaviour {

	public GameObject smallBlueprint;
	
	public int numberOfSmallBystanders;
	public int numberOfBystandersAlive;

	List<Bystander> smallBystandersAlive;

	List<Bystander> allBystandersInExistence;

	public GameController gameController;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Destroys every bystander of the previous round, dead or alive, before spawning the new set.
	/// </summary>
	public void makeNewBystanders() {
		if(allBystandersInExistence != null) {
			for(int i = 0; i < allBystandersInExistence.Count; i++) {
				Destroy(allBystandersInExistence[i].gameObject);
			}
		}
		this.smallBystandersAlive = new List<Bystander>();
		this.allBystandersInExistence = new List<Bystander>();
		for(int i = 0; i < numberOfSmallBystanders; i++) {
			GameObject copy = Instantiate(smallBlueprint) as GameObject;
			copy.SetActive(true);
			Bystander bystanderCopy = copy.GetComponent<Bystander>();
			bystanderCopy.initialize();
			this.smallBystandersAlive.Add(bystanderCopy);
			this.allBystandersInExistence.Add(bystanderCopy);
		}
		this.numberOfBystandersAlive = allBystandersInExistence.Count;
	}

	// Update is called once per frame
	void Update () {
	
	}

	internal void bystanderDied (Bystander bystander)
	{	
		int index = smallBystandersAlive.IndexOf(bystander);
		// The IndexOf check makes a second death report for the same bystander do nothing.
		if(index >= 0) {
			smallBystandersAlive.RemoveAt(index);
			gameController.bystanderDied(bystander);
			numberOfBystandersAlive--;
			// Runs after GameController has handled this death, and only once, on the report that
			// empties the list.
			if(smallBystandersAlive.Count == 0) {
				gameController.everybodyIsDead();
			}
		}
	}

	internal void makeThemFlee() {
		for(int i = 0; i < smallBystandersAlive.Count; i++) {
			smallBystandersAlive[i].flee();
		}
	}
}
