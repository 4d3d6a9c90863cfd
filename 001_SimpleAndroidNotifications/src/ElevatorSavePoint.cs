/*
 * Collects every Elevator found two levels below it at Start and saves or restores them together.
 * The save is a list of each elevator's hashtable in collection order, and restore hands the
 * entries back by the same index. The set and order of elevators must therefore be unchanged
 * between the two calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElevatorSavePoint : MonoBehaviour {
	private List<Elevator> elevatorList;

	void Start () {
		elevatorList = new List<Elevator> ();
		foreach (Transform child in transform) {
			foreach (Transform grandChild in child) {
				Elevator elevatorCon = grandChild.GetComponent<Elevator>();
				if (elevatorCon) {
					elevatorList.Add(elevatorCon);
				}
			}
		}
	}

	void Update () {
	}
	
	public Hashtable createSavePoint() {
		List<Hashtable> savePoint = new List<Hashtable>();
		foreach (Elevator child in elevatorList) {
			savePoint.Add(child.createSavePoint());
		}
		Hashtable hash = new Hashtable();
		hash.Add("elevatorSavePointList", savePoint);
		return hash;
	}
	
	public void returnSavePoint(Hashtable savePoint) {
		int count = 0;
		List<Hashtable> savePointList = (List<Hashtable>)savePoint["elevatorSavePointList"];
		foreach (Elevator child in elevatorList) {
			Hashtable hash = savePointList[count];
			child.returnSavePoint(hash);
			count++;
		}
	}
}
