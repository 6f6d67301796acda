using UnityEngine;
using System.Collections.Generic;

public class Grid : MonoBehaviour
{
	/// <summary>
	/// Static instance (Singleton Pattern)
	/// </summary>
	public static Grid inst = null;

	/// <summary>
	/// The shape of the grid the tiles will be laid out in
	/// </summary>
	public MapShape mapShape;

	/// <summary>
	/// 'Hex Radius' - In Hexagonal Hex Grid systems this could be called 'Hex Hypotenuse'.
	/// </summary>
	public float hexRadius = 1f;

	/// <summary>
	/// The orientation of the Hexs (pointy or flat)
	/// </summary>
	public HexOrientation hexOrientation = HexOrientation.Flat;
	
	/// <summary>
	/// The width of the resulting map
	/// </summary>
	public int mapWidth;
	
	/// <summary>
	/// The height of the resulting map
	/// </summary>
	public int mapHeight;
	
	/// <summary>
	/// Does each tile have a Collider?
	/// </summary>
	public bool addColliders = true;
	
	/// <summary>
	/// Does each tile have a outline?
	/// </summary>
	public bool drawOutlines = true;
	
	/// <summary>
	/// Basic Material for Hex's (just uses the standard diffuse material)
	/// </summary>
	public Material hexMaterial;
	
	/// <summary>
	/// Basic Material for outlines (just uses the standard vertex colour material - needs colour tinting)
	/// </summary>
	public Material lineMaterial;
	/// <summary>
	/// Material used to represent the Regular Terrian
	/// </summary>
	public Material Empty;
	
	/// <summary>
	/// Material Colour used to represent the Observation Outposts.
	/// </summary>
	public Material OutPosts;

	/// <summary>
	/// Material Colour used to represent the Allies headquarters.
	/// </summary>
	public Material AlliesHQ;

	/// <summary>
	/// Material Colour used to represent the Enemy headquarters.
	/// </summary>
	public Material EnemyHQ;
	
	/// <summary>
	/// Material Colour used to represent the Headquarters that the player is currently in.
	/// </summary>
	public Material CurrentOffice;

	/// <summary>
	/// Material Colour used to represent the tiles that soldiers cannot enter.
	/// </summary>
	public Material Mountains;

	/// <summary>
	/// Material Colour used to represent the tiles there is no sufficient information;
	/// </summary>
	public Material FogOfWarMaterial;


	/// <summary>
	/// Object used to represent soldiers.
	/// </summary>
	public GameObject Soliders;
	
	/// <summary>
	/// Grid - Associative array that stores Grid Definition
	/// </summary>
	public Dictionary<string, Tile> grid = new Dictionary<string, Tile>();
	
	/// <summary>
	/// Hex Mesh Material
	/// </summary>
	Mesh hexMesh;
	
	//A list of all 6 possible directions from a hexagonal tile
	CubeIndex[] directions = new CubeIndex[]{
		new CubeIndex(+1, -1,  0), new CubeIndex(+1,  0, -1), new CubeIndex( 0, +1, -1), 
		new CubeIndex(-1, +1,  0), new CubeIndex(-1,  0, +1), new CubeIndex( 0, -1, +1)
	};
	
	/// <summary>
	/// <para>Getter for grid tiles.</para>
	/// </summary>
	public Dictionary<string, Tile> Tiles { get { return grid; } } 
	
	//
	//	Public Methods
	//
	#region Grid Generation
	//
	//	Grid Generation Methods
	//
	/// <summary>
	/// Generates the grid using all current field values. Call this by pressing on the grids 'Generate Grid' button
	/// </summary>
	public void GenerateGrid()
	{
		// Destory Old Grid
		ClearGrid();
		
		// Get Hex Mesh for Grid Generation and Store as hexMesh
		GetMesh();
		
		// Generate New Grid
		switch (mapShape)
		{
		// GetMesh must run before these, since CreateHexGO assigns hexMesh to every tile. A shape
		// with no case leaves the grid empty.
		case MapShape.Hexagon:
			GenHexShape();
			break;
		case MapShape.Rectangle:
			GenRectShape();
			break;
		case MapShape.Parrallelogram:
			GenParrallShape();
			break;
		case MapShape.Triangle:
			GenTriShape();
			break;
		default:
			break;
		}

	}
	
	/// <summary>
	/// Destroys the generated grid (including all child gameobjects).
	/// </summary>
	public void ClearGrid()
	{
		Debug.Log("Clearing grid...");
		
		// Iterate through (tile instance, GameObject instance) key-value pairs in grid
		foreach (KeyValuePair<string, Tile> keypair in grid)
		{
			// Destory current Hex GameObject
			DestroyImmediate(keypair.Value.gameObject);
		}
		
		// Cleared after the loop, because changing a dictionary while enumerating it throws.
		grid.Clear();
	}
	#endregion
	
	#region Accessing and Building Grid System
	
	/// <summary>
	/// Gets the Tile at Position from Grid
	/// </summary>
	/// <returns>The tile at index as a Tile.</returns>
	/// <param name="index">Position of Tile in Cube Coordinates</param>
	public Tile TileAt(CubeIndex index)
	{
		// If the Tile exists in grid
		if (grid.ContainsKey(index.ToString()))
			return grid[index.ToString()];
		
		// Does not exist, return null
		return null;
	}

	/// <summary>
	/// Gets the Tile at Index from Grid
	/// </summary>
	/// <returns>The tile at index.</returns>
	/// <param name="x">CubeIndex.x</param>
	/// <param name="y">CubeIndex.y</param>
	/// <param name="z">CubeIndex.z</param>
	public Tile TileAt(int x, int y, int z)
	{
		return TileAt(new CubeIndex(x,y,z));
	}
	
	/// <summary>
	/// Gets the Tile at Index from Grid
	/// </summary>
	/// <returns>The tile at index.</returns>
	/// <param name="x">CubeIndex.x</param>
	/// <param name="z">CubeIndex.z</param>
	public Tile TileAt(int x, int z)
	{
		return TileAt(new CubeIndex(x,z));
	}
	
	/// <summary>
	/// Gets the neighbours of a target Tile.
	/// </summary>
	/// <returns>All tiles neighbouring the tile provided</returns>
	/// <param name="tile">Target Tile</param>
	public List<Tile> Neighbours(Tile tile)
	{
		// New list of tiles to be returned
		List<Tile> neighbours = new List<Tile>();
		
		// If the tile index provided is null, return empty neighbours list that does not contian a neighbours		
		if(tile == null)
			return neighbours;
		
		
		// Iterate through all 6 possible directions
		for(int i = 0; i < 6; ++i)
		{
			// Set index as the neighbour tile
			CubeIndex index = tile.index + directions[i];
			
			// If exists in grid
			if (grid.ContainsKey(index.ToString())) 
			{
				// Add to list
				neighbours.Add(grid[index.ToString()]);
			}
		}
		
		return neighbours;
	}

	/// <summary>
	/// Gets the Neighbours of a Target Tile at a Specified Index
	/// </summary>
	/// <returns>All tiles neighbouring the tile provided</returns>
	/// <param name="index">Position of Tile in Cube Coordinates</param>
	public List<Tile> Neighbours(CubeIndex index)
	{
		return Neighbours(TileAt(index));
	}
	
	/// <summary>
	/// Gets the neighbours at the Specified Index.
	/// </summary>
	/// <returns>All tiles neighbouring the tile provided</returns>
	/// <param name="x">CubeIndex.x</param>
	/// <param name="y">CubeIndex.y</param>
	/// <param name="z">CubeIndex.z</param>
	public List<Tile> Neighbours(int x, int y, int z)
	{
		return Neighbours(TileAt(x, y, z));
	}
	
	/// <summary>
	/// Gets the neighbours at the Specified Index.
	/// </summary>
	/// <returns>All tiles neighbouring the tile provided</returns>
	/// <param name="x">CubeIndex.x</param>
	/// <param name="z">CubeIndex.z</param>
	public List<Tile> Neighbours(int x, int z)
	{
		return Neighbours(TileAt(x ,z));
	}

	/// <summary>
	///  Obtains a list of Tiles within the specified range of a Tile
	/// </summary>
	/// <param name="center">Center.</param>
	/// <param name="range">Range.</param>
	public List<Tile> TilesInRange(Tile center, int range)
	{
		List<Tile> tiles = new List<Tile>();

		for(int dx = -range; dx <= range; ++dx)
		{
			// These bounds keep the derived z offset (-dx - dy) within range too, so every cube
			// offset at most range away is visited once. Range 1 gives 7 offsets and range 2 gives
			// 19.
			for(int dy = Mathf.Max(-range, -dx - range); dy <= Mathf.Min(range, -dx + range); ++dy)
			{
				// center must not be null. Offsets that land outside the grid are skipped.
				CubeIndex cubeIndex = new CubeIndex(dx, dy, -dx - dy) + center.index;
				if (grid.ContainsKey(cubeIndex.ToString()))
				{
					tiles.Add(grid[cubeIndex.ToString()]);
				}

			}
		}
		return tiles;
	}

	/// <summary>
	///  Obtains a list of Tiles within the specified range of a Tile
	/// </summary>
	/// <param name="center">Cube index.</param>
	/// <param name="range">Range.</param>
	public List<Tile> TilesInRange(CubeIndex index, int range)
	{
		return TilesInRange(TileAt(index), range);
	}

	/// <summary>
	///  Obtains a list of Tiles within the specified range of a Tile
	/// </summary>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	/// <param name="z">Z.</param>
	public List<Tile> TilesInRange(int x, int y, int z, int range)
	{
		return TilesInRange(TileAt(x, y, z), range);
	}

	/// <summary>
	///  Obtains a list of Tiles within the specified range of a Tile
	/// </summary>
	/// <param name="x">X.</param>
	/// <param name="z">Z.</param>
	public List<Tile> TilesInRange(int x, int z, int range)
	{
		return TilesInRange(TileAt(x, z), range);
	}

	/// <summary>
	/// Returns the distance of a from the reference tile as an int.
	/// </summary>
	/// <returns>The distance.</returns>
	/// <param name="a">Tile A.</param>
	/// <param name="b">Tile B.</param>
	public static int Distance(CubeIndex a, CubeIndex b)
	{
		// Half the sum of the absolute cube differences. For example, (0,0,0) to (1,-1,0) gives 1,
		// and (0,0,0) to (2,-1,-1) gives 2.
		return (Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) + Mathf.Abs(a.z - b.z)) / 2;
	}

	/// <summary>
	/// Returns the distance from a to b as an int based on the reference tile.
	/// </summary>
	/// <returns>The distance.</returns>
	/// <param name="a">Tile A.</param>
	/// <param name="b">Tile B.</param>
	public int Distance(Tile a, Tile b)
	{
		return Distance(a.index, b.index);
	}

	/// <summary>
	/// Returns a List of Tiles which lie in the line that is at the start of Tile A and continues to the end of Tile B.
	/// </summary>
	/// <returns>The draw.</returns>
	/// <param name="a">Tile A.</param>
	/// <param name="b">Tile B.</param>
	public List<Tile> LineDraw(Tile a, Tile b)
	{
		// Both tiles must be non-null.
		CubeIndex aHex = a.index;
		CubeIndex bHex = b.index;

		int N = Distance(aHex, bHex);
		// The three nudges sum to zero, so x + y + z stays 0 while a sample that falls exactly on
		// a hex edge is pushed to one side and rounds the same way every time.
		FCubeIndex a_nudge = new FCubeIndex(aHex.x + 0.0001f, aHex.y + 0.0001f, aHex.z - 0.0002f);
		FCubeIndex b_nudge = new FCubeIndex(bHex.x + 0.0001f, bHex.y + 0.0001f, bHex.z - 0.0002f);
		List<Tile> results = new List<Tile> {};
		// Max(N, 1) avoids a divide by zero when both tiles are the same; the loop then adds just
		// that one tile.
		float step = 1.0f / Mathf.Max(N, 1);
		// Takes N + 1 samples, one for each tile of the line from start to end.
		for (int i = 0; i <= N; i++) {
			// TileAt returns null for a rounded index outside the grid, so callers must allow null
			// entries.
			results.Add(TileAt(FCubeIndex.HexRound(FCubeIndex.CubeLerp(a_nudge, b_nudge, step * i))));
			Debug.Log("Lerp #" + i + ": " + FCubeIndex.HexRound(FCubeIndex.CubeLerp(a_nudge, b_nudge, step * i)).ToString());
		}
		return results;
	}
	#endregion
	
	#region Unity Methods
	//
	//	Unity Methods
	//
	void Awake()
	{
		// Wake singleton instance
		if (!inst) 
		{
			// Only the first instance is kept, but every instance still builds its own grid.
			inst = this;
		} 

		// Generate Grid
		GenerateGrid();
	}
	
	

	///<summary>
	///<para>Given the type of tile that needs to be shown, and the position of the tile located in a cube format, 
	///sets the material of that tile as that to identify what type of tile it is.</para>
	///
	///<param name="type">Tile type</param>
	///<param name="Position">Tile Position</param>
	///</summary>
	public void SetTileMaterial(int type, string Position)
	{
		// Position must be an existing key or the lookup throws. A type outside 0 to 5 leaves the
		// tile unchanged, and this overload never applies the fog material.
		if(type == TileType.EMPTY){
			grid[Position].GetComponent<MeshRenderer>().material = Empty;
			grid[Position].BoardType = type;
		}
		else if(type == TileType.OUTPOST){
			grid[Position].GetComponent<MeshRenderer>().material = OutPosts;
			grid[Position].BoardType = type;
		}
		else if(type == TileType.ALLIED){
			grid[Position].GetComponent<MeshRenderer>().material = AlliesHQ;
			grid[Position].BoardType = type;
		}
		else if(type == TileType.ENEMY){
			grid[Position].GetComponent<MeshRenderer>().material = EnemyHQ;
			grid[Position].BoardType = type;
		}
		else if(type == TileType.PLAYER){
			grid[Position].GetComponent<MeshRenderer>().material = CurrentOffice;
			grid[Position].BoardType = type;
		}
		else if(type == TileType.MOUNTAIN){
			grid[Position].GetComponent<MeshRenderer>().material = Mountains;
			grid[Position].BoardType = type;
		}
	}

	/// <summary>
	/// A function that takes in a tiles type and location and changes that specified tiles material to display 
	/// onto the map.
	/// </summary>
	/// <param name="type">Type of Tile</param>
	/// <param name="tile">Location of Tile</param>
	public void SetTileMaterial(int type, Tile tile)
	{
		if(tile == null) return;

		if(type == TileType.EMPTY){
			tile.GetComponent<MeshRenderer>().material = Empty;
			tile.BoardType = type;
		}
		else if(type == TileType.OUTPOST){
			tile.GetComponent<MeshRenderer>().material = OutPosts;
			tile.BoardType = type;
		}
		else if(type == TileType.ALLIED){
			tile.GetComponent<MeshRenderer>().material = AlliesHQ;
			tile.BoardType = type;
		}
		else if(type == TileType.ENEMY){
			tile.GetComponent<MeshRenderer>().material = EnemyHQ;
			tile.BoardType = type;
		}
		else if(type == TileType.PLAYER){
			tile.GetComponent<MeshRenderer>().material = CurrentOffice;
			tile.BoardType = type;
		}
		else if(type == TileType.MOUNTAIN){
			tile.GetComponent<MeshRenderer>().material = Mountains;
			tile.BoardType = type;
		}
		
		// Fog overrides the type material, but BoardType still records the real type.
		if(tile.FogOfWar)
			tile.GetComponent<MeshRenderer>().material = FogOfWarMaterial;
	}

	public void RefreshMap()
	{
		// A wire is hidden only when both of its ends are under fog.
		foreach(KeyValuePair<GameObject, GameManager.Wire> w in GameManager.inst.g.wireObjects)
		{
			GameManager.Wire x = w.Value;
			if(x.start.FogOfWar != x.end.FogOfWar) //if only one of them has fog of war
			{
				w.Key.SetActive(true);
			}
			else if(!x.start.FogOfWar && !x.end.FogOfWar) //if they both don't have fog of war
			{
				w.Key.SetActive(true);
			}
			else
			{
				w.Key.SetActive(false); //if they both have fog of war
			}
		}

		// Reapplying each tile's own BoardType lets the fog check in SetTileMaterial cover or
		// uncover it.
		foreach(KeyValuePair<string, Tile> entry in grid)
		{
			SetTileMaterial(entry.Value.BoardType, entry.Value);
		}
	}
	#endregion
	
	#region Internal Methods
	//
	//	Internal Methods
	//
	
	/// <summary>
	/// Method to set hexMesh
	/// </summary>
	void GetMesh()
	{
		// Set hexMesh to null
		hexMesh = null;
		
		// Call static tile method and pass grid information
		Tile.GetHexMesh(hexRadius, hexOrientation, ref hexMesh);
	}
	
	/// <summary>
	/// Generates a Hexagonal Shaped Grid
	/// </summary>
	void GenHexShape()
	{
		
		Debug.Log("Generating hexagonal shaped grid...");
		
		//The tile currently being created.
		Tile hexScript;
		
		// Store current grid position
		Vector3 gridOffset = transform.position;
		
		// Store current grids position information and add to offset
		float savedX = gridOffset.x;
		float savedZ = gridOffset.z;
		
		// Get Larger of Map Width and Height
		int size = Mathf.Max(mapWidth, mapHeight);

		// Begin Hex Grid generation (Hexagonal Shape)
		for (int x = -size; x <= size; x++)
		{
			int y1 = Mathf.Max(-size, -x - size);
			int y2 = Mathf.Min(size, -x + size);
			
			for (int y = y1; y <= y2; ++y)
			{
				switch (hexOrientation)
				{
				case HexOrientation.Flat:
					// Flat layout: radius 1 with x = 2, y = 0 lands at x = 3, z ≈ 1.732 before the
					// grid offset is added.
					gridOffset.x = hexRadius * 3f / 2f * x;
					gridOffset.x += savedX;
					gridOffset.z = hexRadius * Mathf.Sqrt(3) * (y + x / 2f);
					gridOffset.z += savedZ;
					break;
				case HexOrientation.Pointy:
					gridOffset.x = hexRadius * Mathf.Sqrt(3) * (x + y / 2f);
					gridOffset.x += savedX;
					gridOffset.z = hexRadius * 3f / 2f * y;
					gridOffset.z += savedZ;
					break;
				}
				
				hexScript = CreateHexGO(gridOffset, "Hex[" + x + "," + y + "," + (-x - y) + "]");
				
				hexScript.index = new CubeIndex(x, y, -x - y);
				// Keys come from CubeIndex.ToString, so every lookup must build its key the same
				// way. Add throws on a repeated index, which is why the old grid is cleared first.
				grid.Add(hexScript.index.ToString(), hexScript);
			}
		}
		
	}
	
	/// <summary>
	/// Generates a Rectangle Shaped Grid
	/// </summary>
	void GenRectShape()
	{
		Debug.Log("Generating rectangular shaped grid...");
		
		//The tile currently being created.
		Tile hexScript;
		
		
		// Store current grid position
		Vector3 gridOffset = transform.position;
		
		// Store current grids position information and add to offset
		float savedX = gridOffset.x;
		float savedZ = gridOffset.z;

		// Begin Hex Grid generation (Rectangular Shape)
		switch (hexOrientation)
		{
		case HexOrientation.Flat:
			for (int x = 0; x < mapWidth; ++x)
			{
				// Each column starts its z range half a step lower per two columns, so rows stay
				// level in world space. For example, x = 3 gives offset 1 and z runs from -1 to
				// mapHeight - 2. Each column has mapHeight tiles.
				int offset = x >> 1;
				for (int z = -offset; z < mapHeight - offset; ++z)
				{
					gridOffset.x = hexRadius * 3f / 2f * x;
					gridOffset.x += savedX;
					gridOffset.z = hexRadius * Mathf.Sqrt(3) * (z + x / 2f);
					gridOffset.z += savedZ;
					
					hexScript = CreateHexGO(gridOffset, "Hex[" + x + "," + z + "," + (-x - z) + "]");

					hexScript.index = new CubeIndex(x, z, -x -z);
					
					grid.Add(hexScript.index.ToString(), hexScript);
				}
			}
			break;
		case HexOrientation.Pointy:
			for (int z = 0; z < mapHeight; ++z)
			{
				int offset = z >> 1;
				for (int x = -offset; x < mapWidth - offset; ++x)
				{
					gridOffset.x = hexRadius * Mathf.Sqrt(3) * (x + z / 2f);
					gridOffset.x += savedX;
					gridOffset.z = hexRadius * 3f / 2f * z;
					gridOffset.z += savedZ;
					
					hexScript = CreateHexGO(gridOffset, "Hex[" + x + "," + z + "," + (-x - z) + "]");
					
					hexScript.index = new CubeIndex(x, z, -x - z);
					grid.Add(hexScript.index.ToString(), hexScript);
				}
			}
			break;
		}
		
	}
	
	/// <summary>
	/// Generates a Paralleogram Shaped Grid
	/// </summary>
	void GenParrallShape()
	{
		Debug.Log("Generating parrellelogram shaped grid...");
		
		//The tile currently being created.
		Tile hexScript;
		
		
		// Store current grid position
		Vector3 gridOffset = transform.position;
		
		// Store current grids position information and add to offset
		float savedX = gridOffset.x;
		float savedZ = gridOffset.z;

		// Begin Hex Grid generation (Parrallelogram Shape)
		for (int x = 0; x <= mapWidth; ++x)
		{
			for (int z = 0; z <= mapHeight; ++z)
			{
				switch (hexOrientation)
				{
				case HexOrientation.Flat:
					gridOffset.x = hexRadius * 3f / 2f * x;
					gridOffset.x += savedX;
					gridOffset.z = hexRadius * Mathf.Sqrt(3) * (z + x / 2f);
					gridOffset.z += savedZ;
					break;
				case HexOrientation.Pointy:
					gridOffset.x = hexRadius * Mathf.Sqrt(3) * (x + z / 2f);
					gridOffset.x += savedX;
					gridOffset.z = hexRadius * 3f / 2f * z;
					gridOffset.z += savedZ;
					break;
				}
				
				hexScript = CreateHexGO(gridOffset, "Hex[" + x + "," + z + "," + (-x - z) + "]");
				
				hexScript.index = new CubeIndex(x, z, -x - z);
				grid.Add(hexScript.index.ToString(), hexScript);
			}
		}
		
	}
	
	/// <summary>
	/// Generates a Triangular Shaped Grid
	/// </summary>
	void GenTriShape()
	{
		Debug.Log("Generating triangular shaped grid...");
		
		//The tile currently being created.
		Tile hexScript;
		
		
		// Store current grid position
		Vector3 gridOffset = transform.position;
		
		// Store current grids position information and add to offset
		float savedX = gridOffset.x;
		float savedZ = gridOffset.z;

		// Get Larger of Map Width and Height
		int size = Mathf.Max(mapWidth, mapHeight);

		// Begin Hex Grid generation (Triangular Shape)
		for (int x = 0; x <= size; ++x)
		{
			// (size + 1)(size + 2) / 2 tiles; size 3 gives 10.
			for (int z = 0; z <= size - x; ++z)
			{
				
				switch (hexOrientation)
				{
				case HexOrientation.Flat:
					gridOffset.x = hexRadius * 3f / 2f * x;
					gridOffset.z = hexRadius * Mathf.Sqrt(3) * (z + x / 2f);
					break;
				case HexOrientation.Pointy:
					gridOffset.x = hexRadius * Mathf.Sqrt(3) * (x + z / 2f);
					gridOffset.z = hexRadius * 3f / 2f * z;
					break;
				}
				gridOffset.x += savedX;
				gridOffset.z += savedZ;
				
				hexScript = CreateHexGO(gridOffset, "Hex[" + x + "," + z + "," + (-x - z) + "]");
				
				hexScript.index = new CubeIndex(x, z, -x - z);
				
				grid.Add(hexScript.index.ToString(), hexScript);
			}
		}
		
	}
	
	/// <summary>
	/// Sets up the Hex GameObject to Store the hexScript, Attach any relevenat Components(meshFilter, meshRenderer, etc)
	/// and associate necessary class instances.
	/// </summary>
	/// <returns>Hexidimensional Tile</returns>
	/// <param name="postion">Canvas Position of Tile</param>
	/// <param name="name">Hex name for Hierarchy view.</param>
	Tile CreateHexGO(Vector3 postion, string name)
	{
		
		// Create Hex GameObject
		GameObject hexGO = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer), typeof(Tile));
		
		// Add HexCollider if addColliders = true;
		if(addColliders) 
			hexGO.AddComponent<MeshCollider>();
		
		// Add Line GameObject if drawOutlines = true;
		
		if(drawOutlines)
			hexGO.AddComponent<LineRenderer>();
		
		// Set parent to grid object, g.transform.position
		// _	 Order Important!	_
		hexGO.transform.position = postion;
		// Position is set first and the parent second; assigning the parent keeps the world
		// position, so the tile stays at the computed point whatever the grid's own transform is.
		hexGO.transform.parent = transform;
		
		// Set Components
		Tile hexScript = hexGO.GetComponent<Tile>();
		MeshFilter meshFilter = hexGO.GetComponent<MeshFilter>();
		MeshRenderer meshRenderer = hexGO.GetComponent<MeshRenderer>();
		
		// Set Mesh-Mesh Filter
		meshFilter.sharedMesh = hexMesh;
		
		// Set Material
		meshRenderer.material = (hexMaterial) ? hexMaterial : new Material(Shader.Find("Diffuse"));
		
		// Set Collider
		if(addColliders) 
		{
			MeshCollider meshCollider = hexGO.GetComponent<MeshCollider>();
			meshCollider.sharedMesh = hexMesh;
		}
		
		// Set outlines
		if(drawOutlines) 
		{
			
			LineRenderer lineRenderer = hexGO.GetComponent<LineRenderer>();
			
			
			lineRenderer.receiveShadows = false;
			lineRenderer.startWidth = 0.1f;
			lineRenderer.endWidth = 0.1f;
			lineRenderer.startColor = Color.black;
			lineRenderer.endColor = Color.black;
			lineRenderer.material = lineMaterial;
			
			// The loop below writes indices 0 through 6, so the count must be at least 7.
			lineRenderer.positionCount = 7;

			
			for (int i = 0; i <= 6; ++i)
			{   
				
				lineRenderer.SetPosition(i, Tile.Corner(hexScript.transform.position, hexRadius, i, hexOrientation));
			}
			
		}
		return hexScript;
	}
	
	/// <summary>
	/// Collection of Enumerations
	/// </summary>
	public enum MapShape{Hexagon, Rectangle, Parrallelogram, Triangle};
	#endregion
}

[System.Serializable]
public struct FCubeIndex
{
	public float x;
	public float y;
	public float z;
	
	public FCubeIndex(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
	public static CubeIndex HexRound(FCubeIndex h)
	{
		int q = (int) Mathf.Round(h.x);
		int r = (int) Mathf.Round(h.y);
		int s = (int) Mathf.Round(h.z);
		double q_diff = Mathf.Abs(q - h.x);
		double r_diff = Mathf.Abs(r - h.y);
		double s_diff = Mathf.Abs(s - h.z);
		// Rounding each part alone can break x + y + z = 0, so the part with the largest rounding
		// error is recomputed from the other two. For example, (0.4, 0.4, -0.8) rounds to (0,0,-1)
		// with errors 0.4, 0.4, 0.2; q is not strictly largest, so r becomes 1, giving (0,1,-1).
		if (q_diff > r_diff && q_diff > s_diff)
			q = -r - s;
		else{
			if (r_diff > s_diff)
				r = -q - s;
			else
				s = -q - r;
		}
		return new CubeIndex(q, r, s);
	}
	
	public static FCubeIndex CubeLerp(FCubeIndex a, FCubeIndex b, float t) 
	{
		return new FCubeIndex(a.x * (1-t) + b.x * t, a.y * (1-t) + b.y * t, a.z * (1-t) + b.z * t);
	}

	public static List<CubeIndex> LineDraw(CubeIndex a, CubeIndex b)
	{
		int N = Grid.Distance(a, b);
		FCubeIndex a_nudge = new FCubeIndex(a.x + 0.0001f, a.y + 0.0001f, a.z - 0.0002f);
		FCubeIndex b_nudge = new FCubeIndex(b.x + 0.0001f, b.y + 0.0001f, b.z - 0.0002f);
		List<CubeIndex> results = new List<CubeIndex> {};
		float step = 1.0f / Mathf.Max(N, 1);
		// Indices are not checked against the grid, so off-grid positions are returned as they
		// are.
		for (int i = 0; i <= N; i++) {
			results.Add(HexRound(CubeLerp(a_nudge, b_nudge, step * i)));
			Debug.Log("Lerp #" + i + ": " + HexRound(CubeLerp(a_nudge, b_nudge, step * i)).ToString());
		}
		return results;
	}

	public static List<CubeIndex> LineDraw(Tile a, Tile b)
	{
		return LineDraw(a.index, b.index);
	}
	
}
[System.Serializable]
public struct OffsetIndex
{
	public int row;
	public int col;
	
	public OffsetIndex(int row, int col)
	{
		this.row = row;
		this.col = col;
	}
}
