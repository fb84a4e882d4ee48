/*
 * Swaps the mouse cursor texture, loading images by name from one resources folder and drawing
 * them in software mode. Most paths go through SetCursorTexture with the shared top-left hot spot;
 * the move tool instead centres the hot spot on its own texture.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class CursorManager
	{
		public static Vector2 hotSpot = Vector2.zero;
		static CursorMode cursorMode = CursorMode.ForceSoftware;
		static string cursorPath = "sprites/cursors/";

		static string defaultCursor = "cursor";
		public static void SetCursorTexture(Texture2D texture){
			if (texture == null) {
				// A null texture is only logged, and the SetCursor call below still runs with it.
				Debug.LogError ("Wtf texture cursor is null ??? ");
			}
			UnityEngine.Cursor.SetCursor (texture, hotSpot, cursorMode);
		}

		public static void SetDefaultCursor(){
			SetCursorTexture ((Texture2D)Resources.Load (cursorPath + defaultCursor));
		}

		public static void SetViewInfoCursor() {
			SetCursorTexture ((Texture2D)Resources.Load (cursorPath + "cursor_loupe"));
		}

		public static void LoadCursorForTool (CreationToolType toolType){
			// Tool types not listed here leave the current cursor unchanged.
			switch (toolType) {
			case CreationToolType.SELECT:
				SetDefaultCursor ();
				break;
			case CreationToolType.DRAW:
				SetCursorTexture ((Texture2D)Resources.Load (cursorPath + "draw_cursor"));
				break;
			case CreationToolType.MOVE:
				Texture2D texture = (Texture2D)Resources.Load (cursorPath + "move_cursor");
				//hotSpot != Vector2.Zero cause the cursor is off
				float x = texture.width/2;
				float y = texture.height/2;
				Vector2 custHotSpot = new Vector2 (x, y);
				UnityEngine.Cursor.SetCursor (texture, custHotSpot, cursorMode);
				break;

			case CreationToolType.DELETE:
				SetCursorTexture ((Texture2D)Resources.Load (cursorPath + "erase_cursor"));
				break;
			}

		}
	}
}
