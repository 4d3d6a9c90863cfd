/*
 * Gathers every baseObject found on the grandchildren of this object and saves or restores them as
 * one group. Start builds elevatorList once. createSavePoint stores each element's own save point
 * in that order under a single key, and returnSavePoint hands the entries back by position, so the
 * list order at save and at restore must match.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable]
public class ElevatorSavePointController : MonoBehaviour
{
	/// <summary>
	/// Holds only grandchildren that carry a baseObject, so positions in it count those alone, in
	/// enumeration order.
	/// </summary>
	private Array elevatorList;

	public virtual void Start()
	{
		elevatorList = new Array();
		IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(transform);
		while (childEnumerator.MoveNext())
		{
			object item = childEnumerator.Current;
			if (!(item is Transform))
			{
				item = RuntimeServices.Coerce(item, typeof(Transform));
			}
			Transform child = (Transform)item;
			IEnumerator grandChildEnumerator = UnityRuntimeServices.GetEnumerator(child);
			// Children are scanned one level only, so deeper descendants are never listed.
			UnityRuntimeServices.Update(childEnumerator, child);
			while (grandChildEnumerator.MoveNext())
			{
				object grandChildItem = grandChildEnumerator.Current;
				if (!(grandChildItem is Transform))
				{
					grandChildItem = RuntimeServices.Coerce(grandChildItem, typeof(Transform));
				}
				Transform grandChild = (Transform)grandChildItem;
				baseObject element = (baseObject)grandChild.GetComponent(typeof(baseObject));
				UnityRuntimeServices.Update(grandChildEnumerator, grandChild);
				if ((bool)element)
				{
					elevatorList.Add(element);
				}
			}
		}
	}

	public virtual void Update()
	{
	}

	public virtual Hashtable createSavePoint()
	{
		Array savePoints = new Array();
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(elevatorList);
		while (enumerator.MoveNext())
		{
			object item = enumerator.Current;
			if (!(item is baseObject))
			{
				item = RuntimeServices.Coerce(item, typeof(baseObject));
			}
			baseObject element = (baseObject)item;
			savePoints.Add(element.createSavePoint());
			UnityRuntimeServices.Update(enumerator, element);
		}
		Hashtable savePoint = new Hashtable();
		savePoint.Add("elevatorSavePointList", savePoints);
		return savePoint;
	}

	public virtual void returnSavePoint(Hashtable savePoint)
	{
		int index = 0;
		Hashtable elementSavePoint = null;
		object list = savePoint["elevatorSavePointList"];
		if (!(list is Array))
		{
			list = RuntimeServices.Coerce(list, typeof(Array));
		}
		Array savePoints = (Array)list;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(elevatorList);
		while (enumerator.MoveNext())
		{
			object item = enumerator.Current;
			if (!(item is baseObject))
			{
				item = RuntimeServices.Coerce(item, typeof(baseObject));
			}
			baseObject element = (baseObject)item;
			// Entry i goes to element i; the saved list must hold at least as many entries as
			// elevatorList, e.g. three elements need entries 0, 1 and 2.
			object entry = savePoints[index];
			if (!(entry is Hashtable))
			{
				entry = RuntimeServices.Coerce(entry, typeof(Hashtable));
			}
			elementSavePoint = (Hashtable)entry;
			element.returnSavePoint(elementSavePoint);
			UnityRuntimeServices.Update(enumerator, element);
			index++;
		}
	}

	public virtual void Main()
	{
	}
}
