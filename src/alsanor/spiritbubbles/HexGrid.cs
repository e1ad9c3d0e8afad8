/*
 * Converts between integer cell coordinates and positions on an offset hex layout, where odd rows
 * sit half a cell to the right and rows are sin(60) cell widths apart. The static methods work in
 * the grid's local space, and the instance methods add this object's transform on top. For
 * example, cell (2,1) maps to local (3.0, 1.299), and that point maps back to (2,1).
 */
using UnityEngine;

namespace alsanor.spiritbubbles
{
	public class HexGrid : MonoBehaviour
	{
		public bool debugDraw = true;
		public const int columnsToDraw = 11;

		public const float CELL_WIDTH = 1f;
		public const float CELL_HEIGHT = 0.8660254f; // sin(60)

		private const float X_OFFSET = CELL_WIDTH * 0.5f; //for shifting every odd line

		public static Vector3 ToLocalPosition(IntVector2 gridPosition)
		{
			Vector3 localPosition;
			
			int gridX = gridPosition.x;
			int gridY = gridPosition.y;
			
			if (gridY % 2 != 0) //shifted columns are odd
			{
				localPosition = new Vector3(X_OFFSET + (gridX + 0.5f) * CELL_WIDTH, (gridY + 0.5f) * CELL_HEIGHT, 0);
			}
			else
			{
				localPosition = new Vector3((gridX + 0.5f) * CELL_WIDTH, (gridY + 0.5f) * CELL_HEIGHT, 0);
			}

			return localPosition;
		}

		public Vector3 ToWorldPosition(IntVector2 gridPosition)
		{
			Vector3 localPosition = ToLocalPosition(gridPosition);
			return transform.TransformPoint(localPosition);
		}

		public IntVector2 ToGridPosition(Vector3 worldPosition)
		{
			Vector3 position = transform.InverseTransformPoint(worldPosition);
			return ConvertLocalToGridPosition(position);
		}

		public static IntVector2 ConvertLocalToGridPosition(Vector3 gridLocalPosition)
		{
			// Rounds to the nearest row centre, so a y within half a row height of a centre picks
			// that row, and the row's parity then picks the x offset.
			int gridY = Mathf.RoundToInt((gridLocalPosition.y - (CELL_HEIGHT / 2)) / CELL_HEIGHT);
		
			int gridX;
			if (gridY % 2 != 0) //shifted columns are odd
			{
				gridX = Mathf.RoundToInt((gridLocalPosition.x - X_OFFSET - (CELL_WIDTH / 2)) / CELL_WIDTH);
			}
			else
			{
				gridX = Mathf.RoundToInt((gridLocalPosition.x - (CELL_WIDTH / 2)) / CELL_WIDTH);
			}

			return new IntVector2(gridX, gridY);
		}

		public static bool IsValidPosition(int gridX, int gridY)
		{
			// Even rows hold 11 cells (0..10) and odd rows hold 10, one fewer for the half-cell
			// shift. Rows have no upper limit here.
			int maxWidthForRow = columnsToDraw - ((gridY % 2 == 0) ? 0 : 1);
			return (0 <= gridX && gridX < maxWidthForRow) && 0 <= gridY;
		}
	}
}
