/*
 * Builds a four-column grid of game tiles, one for each Add call, by cloning a prototype tile. It
 * then links the tiles to their neighbours for key navigation. A row cursor (x) and a column
 * cursor (y) walk an occupancy grid, gameItems, and each cell holds the tile that covers it, so a
 * big 2x2 tile fills four cells. Awake must run before Add, because Add resizes the prototype's
 * texture and collider before cloning. The SetupButtonKey methods read the grid, so they belong
 * after all the tiles have been added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGameList : MonoBehaviour
{
	private void Awake()
	{
		this.picSize = this.itemPrototype.GetComponent<UITexture>();
		this.colliderSize = this.itemPrototype.GetComponent<BoxCollider>();
	}

	/// <summary>
	/// Edits the prototype rather than a clone, so each Instantiate that follows copies this size.
	/// In the small case the collider centre (176.5, -103) is half of the 353x206 size, offset
	/// right and down from the tile's origin.
	/// </summary>
	private void ChangeSize(bool isBig)
	{
		if (isBig)
		{
			this.picSize.width = 746;
			this.picSize.height = 436;
			this.colliderSize.center = new Vector3(373f, -206f);
			this.colliderSize.size = new Vector3(780f, 460f);
		}
		else
		{
			this.picSize.width = 353;
			this.picSize.height = 206;
			this.colliderSize.center = new Vector3(176.5f, -103f);
			this.colliderSize.size = new Vector3(353f, 206f);
		}
	}

	private UIGameListItem getFreeItem(int i)
	{
		// Only a layout value of 1 yields the big prototype size.
		this.ChangeSize(i == 1);
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.itemPrototype.gameObject);
		return gameObject.GetComponent<UIGameListItem>();
	}

	public void Clear()
	{
		// Constant items are moved into constantItems instead of being destroyed. Every other item
		// is destroyed at once.
		foreach (UIGameListItem uigameListItem in this.items)
		{
			if (uigameListItem.isConstant)
			{
				this.constantItems.Add(uigameListItem);
			}
			else
			{
				UnityEngine.Object.DestroyImmediate(uigameListItem.gameObject);
			}
		}
		this.items.Clear();
	}

	public void Add(DownloadableGame g, bool hasbig)
	{
		if (this.gameItems[0, 0] == null)
		{
			this.x = 0;
			this.y = 0;
		}
		// Wraps the column cursor left at 4 by the end-of-row step below. For example, four small
		// tiles leave y at 4 and advance x, and the next call starts at column 0 of the new row.
		this.y %= UIGameList.column;
		UIGameListItem uigameListItem;
		if (hasbig)
		{
			uigameListItem = this.getFreeItem(g.layout);
			// A big tile cannot start in the last column, so it drops to column 0 of the next row.
			if (g.layout != 0 && this.y == UIGameList.column - 1)
			{
				this.x++;
				this.y = 0;
			}
			// The cursor cell is free, so the tile's 2x2 block is anchored there, spanning rows x
			// and x+1 and columns y and y+1.
			if (g.layout != 0 && this.gameItems[this.x, this.y] == null)
			{
				uigameListItem.xRow = this.x;
				uigameListItem.yColumn = this.y;
				for (int i = this.x; i < this.x + 2; i++)
				{
					for (int j = this.y; j < this.y + 2; j++)
					{
						this.gameItems[i, j] = uigameListItem;
					}
				}
				this.y += 2;
			}
			else if (g.layout != 0 && this.y + 2 < UIGameList.column)
			{
				uigameListItem.xRow = this.x;
				uigameListItem.yColumn = this.y;
				// The cursor cell is taken, for instance by the lower half of a big tile above.
				// The tile then tries the pair of cells two columns further on; otherwise it
				// starts the next row.
				if (this.y + 3 < UIGameList.column && this.gameItems[this.x, this.y + 2] == null)
				{
					uigameListItem.yColumn = this.y + 2;
					for (int k = this.x; k < this.x + 2; k++)
					{
						for (int l = this.y + 2; l < this.y + 4; l++)
						{
							this.gameItems[k, l] = uigameListItem;
						}
					}
					// Skips past the occupied cells and the two just filled: from column 0 this
					// moves the cursor to the end of the row.
					this.y += 4;
				}
				else
				{
					this.x++;
					this.y = 0;
					uigameListItem.xRow = this.x;
					uigameListItem.yColumn = this.y;
					for (int m = this.x; m < this.x + 2; m++)
					{
						for (int n = this.y; n < this.y + 2; n++)
						{
							this.gameItems[m, n] = uigameListItem;
						}
					}
					this.y += 2;
				}
			}
			else if (this.gameItems[this.x, this.y] == null)
			{
				uigameListItem.xRow = this.x;
				uigameListItem.yColumn = this.y;
				this.gameItems[this.x, this.y] = uigameListItem;
				this.y++;
			}
			else if (this.y + 2 < UIGameList.column)
			{
				// A small tile on an occupied cell skips two columns, past a big tile's lower
				// half, and y advances by 3 to follow it.
				if (this.gameItems[this.x, this.y + 2] == null)
				{
					uigameListItem.xRow = this.x;
					uigameListItem.yColumn = this.y + 2;
					this.gameItems[this.x, this.y + 2] = uigameListItem;
					this.y += 3;
				}
				else
				{
					this.x++;
					this.y = 0;
					uigameListItem.xRow = this.x;
					uigameListItem.yColumn = this.y;
					this.gameItems[this.x, this.y] = uigameListItem;
					this.y++;
				}
			}
		}
		else
		{
			uigameListItem = this.getFreeItem(0);
			// Without big tiles, every item is simply placed at the cursor and the cursor moves
			// one column right.
			this.gameItems[this.x, this.y] = uigameListItem;
			uigameListItem.xRow = this.x;
			uigameListItem.yColumn = this.y;
			this.y++;
		}
		// Starts the next row once the column cursor reaches 4, leaving y for the modulo at the
		// start of the next Add.
		if (this.y == UIGameList.column)
		{
			this.x++;
		}
		this.items.Add(uigameListItem);
		uigameListItem.gameObject.name = string.Format("item - {0:d}", this.items.Count - 1);
		// Constant items keep their current parent, position and scale. Only the new clones are
		// activated and placed under root.
		if (!uigameListItem.isConstant)
		{
			uigameListItem.gameObject.SetActive(true);
			uigameListItem.transform.parent = this.root.transform;
			uigameListItem.transform.localPosition = Vector3.zero;
			uigameListItem.transform.localScale = Vector3.one;
		}
		uigameListItem.SetGame(g);
		// Only the first tile registered for a layoutID is kept in the shared dictionary. Later
		// tiles with the same ID are not stored.
		if (!GameManager.LobbyItemsDic.ContainsKey(g.layoutID))
		{
			GameManager.LobbyItemsDic.Add(g.layoutID, uigameListItem);
			Debug.Log("UIGameList layoutID" + g.layoutID);
		}
		Debug.Log("UIGameList key Count" + GameManager.LobbyItemsDic.Count);
	}

	/// <summary>
	/// The table and idx parameters are not read. Links come only from the neighbouring cells
	/// around the tile's anchor cell.
	/// </summary>
	private void findLinkItem(UITable table, UIGameListItem i, int idx, UIKeyNavigation tag, out GameObject up, out GameObject down, out GameObject left, out GameObject right)
	{
		up = null;
		down = null;
		left = null;
		right = null;
		if (i.yColumn == 0)
		{
			// Tiles in the first column link left to tag's own left target, which leads navigation
			// out of the grid.
			left = tag.onLeft.gameObject;
		}
		else
		{
			left = this.gameItems[i.xRow, i.yColumn - 1].gameObject;
		}
		if (i.yColumn != UIGameList.column - 1 && this.gameItems[i.xRow, i.yColumn + 1] != null)
		{
			right = this.gameItems[i.xRow, i.yColumn + 1].gameObject;
		}
		if (i.xRow != 0 && this.gameItems[i.xRow - 1, i.yColumn] != null)
		{
			up = this.gameItems[i.xRow - 1, i.yColumn].gameObject;
		}
		if (this.gameItems[i.xRow + 1, i.yColumn] != null)
		{
			down = this.gameItems[i.xRow + 1, i.yColumn].gameObject;
		}
		// When a neighbouring cell holds the tile itself, as the cells of a 2x2 tile do around its
		// anchor, the link moves two cells further so it reaches a different tile.
		if (right == this.gameItems[i.xRow, i.yColumn].gameObject && i.yColumn < 2 && this.gameItems[i.xRow, i.yColumn + 2] != null)
		{
			right = this.gameItems[i.xRow, i.yColumn + 2].gameObject;
		}
		if (up == this.gameItems[i.xRow, i.yColumn].gameObject && i.xRow >= 2 && this.gameItems[i.xRow - 2, i.yColumn] != null)
		{
			up = this.gameItems[i.xRow - 2, i.yColumn].gameObject;
		}
		if (down == this.gameItems[i.xRow, i.yColumn].gameObject && this.gameItems[i.xRow + 2, i.yColumn] != null)
		{
			down = this.gameItems[i.xRow + 2, i.yColumn].gameObject;
		}
	}

	/// <summary>
	/// Replaces all four links on every item, so calling it again after more Adds rebuilds the
	/// whole navigation.
	/// </summary>
	public void SetupButtonKey(UIKeyNavigation tag)
	{
		GameObject gameObject = null;
		GameObject gameObject2 = null;
		GameObject gameObject3 = null;
		GameObject gameObject4 = null;
		for (int i = 0; i < this.items.Count; i++)
		{
			UIGameListItem uigameListItem = this.items[i];
			UIKeyNavigation component = uigameListItem.GetComponent<UIKeyNavigation>();
			this.findLinkItem(this.root, uigameListItem, i, tag, out gameObject, out gameObject2, out gameObject3, out gameObject4);
			component.onUp = gameObject;
			component.onDown = gameObject2;
			component.onLeft = gameObject3;
			component.onRight = gameObject4;
		}
	}

	public void SetupLessonButtonKey(UIKeyNavigation deleteBtn, bool isMyLesson)
	{
		GameObject gameObject = null;
		GameObject gameObject2 = null;
		GameObject gameObject3 = null;
		GameObject gameObject4 = null;
		for (int i = 0; i < this.items.Count; i++)
		{
			UIGameListItem uigameListItem = this.items[i];
			UIKeyNavigation component = uigameListItem.GetComponent<UIKeyNavigation>();
			this.findLessonLinkItem(uigameListItem, deleteBtn, isMyLesson, out gameObject, out gameObject2, out gameObject3, out gameObject4);
			component.onUp = gameObject;
			component.onDown = gameObject2;
			component.onLeft = gameObject3;
			component.onRight = gameObject4;
		}
	}

	/// <summary>
	/// Unlike findLinkItem, this version never skips over a tile's own cells and gives no left
	/// target to the first column.
	/// </summary>
	private void findLessonLinkItem(UIGameListItem i, UIKeyNavigation deleteBtn, bool isMyLesson, out GameObject up, out GameObject down, out GameObject left, out GameObject right)
	{
		up = null;
		down = null;
		left = null;
		right = null;
		if (i.yColumn % UIGameList.column != 0 && this.gameItems[i.xRow, i.yColumn - 1] != null)
		{
			left = this.gameItems[i.xRow, i.yColumn - 1].gameObject;
		}
		if (i.yColumn % UIGameList.column != UIGameList.column - 1 && this.gameItems[i.xRow, i.yColumn + 1] != null)
		{
			right = this.gameItems[i.xRow, i.yColumn + 1].gameObject;
		}
		if (i.xRow - 1 >= 0 && this.gameItems[i.xRow - 1, i.yColumn] != null)
		{
			up = this.gameItems[i.xRow - 1, i.yColumn].gameObject;
		}
		if (this.gameItems[i.xRow + 1, i.yColumn] != null)
		{
			down = this.gameItems[i.xRow + 1, i.yColumn].gameObject;
		}
		// In My Lesson mode the top row links up to the delete button, replacing any link found in
		// the grid.
		if (i.xRow == 0 && isMyLesson)
		{
			up = deleteBtn.gameObject;
		}
	}

	public UITable root;

	public UIAnchor uianchor;

	public List<UIGameListItem> items = new List<UIGameListItem>();

	public UIGameListItem itemPrototype;

	private const int column = 4;

	public Vector2[] aspectGameListWdith;

	/// <summary>
	/// Holds 100 rows of 4 columns, and rows are read at x+1 and x+2 without a bound check.
	/// </summary>
	private UIGameListItem[,] gameItems = new UIGameListItem[100, UIGameList.column];

	public List<UIGameListItem> constantItems = new List<UIGameListItem>();

	/// <summary>
	/// Points at the prototype's own components, so ChangeSize resizes the template and not the
	/// clones.
	/// </summary>
	private UITexture picSize;

	private BoxCollider colliderSize;

	/// <summary>
	/// Index of the row the next tile goes into.
	/// </summary>
	private int x;

	/// <summary>
	/// Next column, which briefly reaches 4 at the end of a row until the next Add wraps it.
	/// </summary>
	private int y;
}
