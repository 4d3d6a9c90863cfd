/*
 * Builds a 3D grid of occupied cells from this object's children, which other code queries through
 * static lookups. Start rounds each child's position to a cell of GlobalData.SQUARE_SIZE and finds
 * the bounds. It then marks each occupied cell in colliderArray, and cells of children tagged
 * "bridge" in bridgeArray. checkBox and checkBridge read those arrays, so they need Start to have
 * run first.
 */
using UnityEngine;

public class HitChecker : MonoBehaviour
{
	/// <summary>
	/// A flattened grid with Y as the outermost axis: index = y * maxX * maxZ + z * maxX + x. For
	/// example, with maxX 3 and maxZ 2, cell (1, 2, 1) is 2*6 + 1*3 + 1 = 16.
	/// </summary>
	public static bool[] colliderArray;
	public static bool[] bridgeArray;  
	/// <summary>
	/// The lowest cell index on each axis, found with Min against the field's current value; it is
	/// subtracted so stored indices start at 0.
	/// </summary>
	public static int offsetX;
	public static int offsetY;
	public static int offsetZ;
	public static int maxX;      
	public static int maxY;      
	public static int maxZ;

	void Start ()
	{
		foreach (Transform child in transform) {
			int cubeIndexX = Mathf.RoundToInt (child.position.x/GlobalData.SQUARE_SIZE);
			int cubeIndexY = Mathf.RoundToInt (child.position.y/GlobalData.SQUARE_SIZE);
			int cubeIndexZ = Mathf.RoundToInt (child.position.z/GlobalData.SQUARE_SIZE);

			maxX = Mathf.Max (maxX, cubeIndexX);
			maxY = Mathf.Max (maxY, cubeIndexY);
			maxZ = Mathf.Max (maxZ, cubeIndexZ);
			offsetX = Mathf.Min (offsetX, cubeIndexX);
			offsetY = Mathf.Min (offsetY, cubeIndexY);
			offsetZ = Mathf.Min (offsetZ, cubeIndexZ);
		}
		// Turns the highest index into a cell count; indices from -2 to 3 give 3 + 1 - (-2) = 6
		// cells.
		maxX = maxX + 1 - offsetX;
		maxY = maxY + 1 - offsetY;
		maxZ = maxZ + 1 - offsetZ;
		
		colliderArray = new bool[maxX * maxY * maxZ];
		bridgeArray = new bool[maxX * maxY * maxZ];

		foreach (Transform child in transform) {
			int cubeIndexX = Mathf.RoundToInt (child.position.x/GlobalData.SQUARE_SIZE) - offsetX;
			int cubeIndexY = Mathf.RoundToInt (child.position.y/GlobalData.SQUARE_SIZE) - offsetY;
			int cubeIndexZ = Mathf.RoundToInt (child.position.z/GlobalData.SQUARE_SIZE) - offsetZ;

			colliderArray[cubeIndexY * maxX * maxZ + cubeIndexZ * maxX + cubeIndexX] = true;
			if(child.tag == "bridge"){
				bridgeArray[cubeIndexY * maxX * maxZ + cubeIndexZ * maxX + cubeIndexX] = true;
			}
		}
	}

	/// <summary>
	/// Rounds position to a cell, adds direction with each component truncated to int, and reports
	/// whether that cell is occupied. Any cell outside the grid counts as empty.
	/// </summary>
	public static bool checkBox (Vector3 position, Vector3 direction)
	{
		int checkIndexX = Mathf.RoundToInt (position.x/GlobalData.SQUARE_SIZE) + (int)direction.x - offsetX;
		int checkIndexY = Mathf.RoundToInt (position.y/GlobalData.SQUARE_SIZE) + (int)direction.y - offsetY;
		int checkIndexZ = Mathf.RoundToInt (position.z/GlobalData.SQUARE_SIZE) + (int)direction.z - offsetZ;
		if (checkIndexX < maxX && 0 <= checkIndexX &&
			checkIndexY < maxY && 0 <= checkIndexY &&
			checkIndexZ < maxZ && 0 <= checkIndexZ &&
			colliderArray[checkIndexY * maxX * maxZ + checkIndexZ * maxX + checkIndexX])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The same lookup as checkBox, but it reads only cells of children tagged "bridge".
	/// </summary>
	public static bool checkBridge (Vector3 position, Vector3 direction)
	{
		int checkIndexX = Mathf.RoundToInt (position.x/GlobalData.SQUARE_SIZE) + (int)direction.x - offsetX;
		int checkIndexY = Mathf.RoundToInt (position.y/GlobalData.SQUARE_SIZE) + (int)direction.y - offsetY;
		int checkIndexZ = Mathf.RoundToInt (position.z/GlobalData.SQUARE_SIZE) + (int)direction.z - offsetZ;
		if (checkIndexX < maxX && 0 <= checkIndexX &&
			checkIndexY < maxY && 0 <= checkIndexY &&
			checkIndexZ < maxZ && 0 <= checkIndexZ &&
			bridgeArray[checkIndexY * maxX * maxZ + checkIndexZ * maxX + checkIndexX])
		{
			return true;
		}
		return false;
	}
}
