/*
 * Builds a random hex map and starts the enemy's spread. Start creates a GameWorld. Its
 * RefreshWorld places the player, allied and enemy bases in cube coordinates, then lays mountain
 * ranges, outposts and wires, marking tiles through Grid.inst. Start then colours the bases and
 * aims the enemy ExpandingEntities at a random outpost. It reveals the tiles around the player
 * base and starts GridSearch.EnemyExpand. GetNewOutpost picks a new enemy target. WinGame and
 * LoseGame fade in end screens, and LoseGame also plays a sound and then moves the camera to view
 * 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [System.Serializable]
    public class Wire
    {
        /// <summary>
        /// The placed tile the wire was found from. end is the tile it reaches.
        /// </summary>
        public Tile start;
        public Tile end;

        public Wire(Tile s, Tile t)
        {
            start = s;
            end = t;
        }
    }

    [System.Serializable]
    public class GameWorld
    {
        public CubeIndex PlayerBase;
        public CubeIndex AlliedBase;
        public CubeIndex EnemyBase;
        public List<CubeIndex> Mountains;
        public List<CubeIndex> Outposts;
        public List<Wire> Wires;
        public List<Tile> PlayerTerritory;
        public List<Tile> EnemyTerritory;
        /// <summary>
        /// Maps each wire's GameObject, built in GenerateOutposts, back to its Wire.
        /// </summary>
        public Dictionary<GameObject, Wire> wireObjects;


        /// <summary>
        /// Sets z so that x + y + z = 0, the rule cube coordinates keep. For example, x = 2 and y =
        /// -5 give z = 3.
        /// </summary>
        private CubeIndex NormalizeSpace(CubeIndex i)
        {
            i.z = -(i.x + i.y);
            return i;
        }

        public bool IsLineClear(Tile a, Tile b)
        {
            // Returns true only when no tile on the line between a and b is a mountain.
            List<Tile> path = Grid.inst.LineDraw(a, b);
            foreach(Tile i in path)
            {
                // Null entries in the path are skipped rather than treated as blocking.
                if(i != null && i.BoardType == TileType.MOUNTAIN)
                { return false; }
            }
            return true;
        }
        /// <summary>
        /// For (0,0,0) and (2,-1,-1) the result is (2 + 1 + 1) / 2 = 2.
        /// </summary>
        public float cube_distance(CubeIndex a, CubeIndex b)
        {
            //The distance between 2 cubes is half the sum of the differences of each axis.
            return ( Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) + Mathf.Abs(a.z - b.z) ) / 2;
        }

        /// <summary>
        /// Works in two phases. First, g starts at the player base. Each pass takes the ring at
        /// radius step around g and moves g along that ring. The first tile at least step away from
        /// every outpost so far becomes an outpost, and the next ring centres on the last tile
        /// checked. Second, the bases join the outposts and wires are made between nearby pairs,
        /// then built as objects.
        /// </summary>
        public void GenerateOutposts(int amount, int step)
        {
            Outposts = new List<CubeIndex>();
            Wires = new List<Wire>();
            List<Tile> placed            = new List<Tile>();
            wireObjects = new Dictionary<GameObject, Wire>();
            Tile g = Grid.inst.TileAt(PlayerBase);
            //iterate
            for (int i = 0; i < amount; i++)
            {
                //get a hex ring 
                List<Tile> ring = Grid.inst.TilesInRange(g, step);
                // Drops as many leading tiles as the radius step-1 call returns, leaving the tiles
                // at radius step.
                ring.RemoveRange(0, Grid.inst.TilesInRange(g, step - 1).Count);
                for(int j = 0; j < ring.Count; j++)
                {
                    g = ring[j];
                    bool valid = true;
                    foreach (Tile d in placed)
                    {
                        if (cube_distance(d.index, g.index) < step)
                        {
                            valid = false;
                            break;
                        }
                    }
                    if (valid)
                    {
                        placed.Add(g);
                        Outposts.Add(g.index);
                        Grid.inst.SetTileMaterial(TileType.OUTPOST, g);
                        break;
                    }
                }
            }
            // The bases are added after the spacing checks, so they get wires but never block
            // outposts.
            placed.Add(Grid.inst.TileAt( PlayerBase));
            placed.Add(Grid.inst.TileAt(AlliedBase));
            // Counts the wires already ending at each tile.
            Dictionary<Tile, int> visited = new Dictionary<Tile, int>();
            for(int i = 0; i < placed.Count; i++)
            {
                List<Tile> range;
                int j = 1;
                do
                {
                    // Radii 1 to 6 are scanned. Each pair is seen from both ends, so two placed
                    // tiles within 6 of each other can get a wire in each direction.
                    range = Grid.inst.TilesInRange(placed[i], j);
                    foreach(Tile o in range)
                    {
                        // Each node o at exactly radius j (1 to 6) can get one wire from
                        // placed[i]. Each o accepts up to three incoming wires, counting 0 to 2
                        // before the increment.
                        if (placed.Contains(o) && placed[i] != o && Grid.Distance(placed[i].index, o.index) == j)
                        {
                            int num;
                            if (!visited.TryGetValue(o, out num))
                            {
                                visited.Add(o, 0);
                            }
                            // For a tile just added this reads the 0 stored above, so its first
                            // wire is allowed.
                            if (visited.TryGetValue(o, out num))
                            {
                                if (num <= 2 && IsLineClear(placed[i], o))
                                {
                                    Wires.Add(new Wire(placed[i], o));
                                    visited[o] = num + 1;
                                }
                                else
                                {
                                    // A blocked line or a full node gets no wire; the rest of the
                                    // radius is still scanned.
                                    continue;
                                }
                            }
                        }
                    }
                    j++;
                } while (j < 7);
            }

            //get parent
        
            GameObject parent = new GameObject("wires");
            foreach(Wire i in Wires)
            {
                GameObject wireObject = new GameObject();
                wireObject.transform.parent = parent.transform;
                CapsuleCollider gCollider = wireObject.AddComponent<CapsuleCollider>();
                LineRenderer lineRenderer = wireObject.AddComponent<LineRenderer>();
                lineRenderer.SetWidth(.03f, .03f);
                // Both ends are raised 0.1 above the tiles.
                lineRenderer.SetPosition(0, i.start.transform.position + new Vector3(0, 0.1f, 0));
                lineRenderer.SetPosition(1, i.end.transform.position + new Vector3(0, 0.1f, 0));
                lineRenderer.GetComponent<Renderer>().material.SetColor("_Color", Color.black);
                lineRenderer.GetComponent<Renderer>().material.SetFloat("_Glossiness", 0f);
                gCollider.radius = lineRenderer.startWidth * 3f;
                gCollider.radius = 0.1f;
                // The collider sits midway along the wire. Pointing it at the start with direction
                // 2, the Z axis, lines the capsule up with the wire, and its height is set to the
                // wire length.
                gCollider.transform.position = i.start.transform.position + (i.end.transform.position - i.start.transform.position)/2;
                gCollider.direction = 2;
                gCollider.transform.position = i.start.transform.position + (i.end.transform.position - i.start.transform.position)/2;
                gCollider.transform.LookAt(i.start.transform.position);
                gCollider.height = (i.end.transform.position - i.start.transform.position).magnitude;
                // A wire object found later can be looked up here to get its Wire.
                wireObjects.Add(wireObject, i);
            }
        }

        /// <summary>
        /// Clears Mountains and then lays four ranges of rangeLength tiles each, giving them the
        /// given type. If either bound is null, no range is made. For bound columns 0 and 10 on a
        /// map 20 wide, start is 5 and each range begins in a column from 5 to 18.
        /// </summary>
        public void GenerateMountain(int rangeLength, Tile bound1, Tile bound2, int type)
        {
            Mountains = new List<CubeIndex>();
            for (int step = 0; step < 4; step++)
            {
                if (bound1 == null || bound2 == null) { continue; }
                List<Tile> mounts = new List<Tile>();
                int start = Mathf.Clamp((bound1.index.x + bound2.index.x) / 2, 0,  Grid.inst.mapWidth- 1);
                // The int overload excludes its upper bound, so the last column is never a
                // starting column.
                int x = Random.Range(start, Grid.inst.mapWidth - 1);
                CubeIndex current = RandomIndexInColumn(x);
                for (int i = 0; i < rangeLength; i++)
                {
                    mounts.Add(Grid.inst.TileAt(current));
                    List<Tile> n = Grid.inst.Neighbours(Grid.inst.TileAt(current));
                    // Scans on from a random neighbour to the first EMPTY one. If none is left,
                    // j reaches n.Count and the range stays on its tile.
                    int j = Random.Range(0, n.Count-1);
                    while(j < n.Count &&  n[j].BoardType != TileType.EMPTY )
                    {
                        j++;
                    }
                    if(j < n.Count)
                    { current = n[j].index; }
                }
                // Tiles are marked only after the walk, so a walk can pass over its own earlier
                // tiles.
                foreach(Tile t in mounts)
                {
                    if(t == null) { continue; }
                    Grid.inst.SetTileMaterial(type, t);
                    Mountains.Add(t.index);
                }
            }
        }

        /// <summary>
        /// Places the player base in column 0 and the allied base in the last column. It redraws
        /// the enemy base in the middle column until the base lies within dist of either of them,
        /// then lays mountains and 50 outposts spaced 4 apart.
        /// </summary>
        public void RefreshWorld()
        {
            int y = Random.Range(0, Grid.inst.mapHeight - 1);
            int x = Random.Range(-((Grid.inst.mapWidth - 1) / 2), -((Grid.inst.mapWidth - 1) / 2) - Grid.inst.mapHeight);
            PlayerBase = new CubeIndex(0, y, -y);
            AlliedBase = new CubeIndex(Grid.inst.mapWidth - 1, -(Grid.inst.mapWidth - 1) - x, x);
            // The rounded-down distance from the map's centre to a corner. For a height of 10 and
            // a width of 20, this is √(25 + 100) ≈ 11.18, giving 11.
            int dist = (int)Mathf.Pow((Mathf.Pow(Grid.inst.mapHeight/2, 2) + Mathf.Pow(Grid.inst.mapWidth/2, 2)),0.5f);
            EnemyBase = RandomIndexInColumn(Grid.inst.mapWidth / 2);
            // The loop ends once the enemy base is closer than dist to at least one of the two
            // bases.
            while( cube_distance(EnemyBase, PlayerBase) >=  dist && cube_distance(EnemyBase, AlliedBase) >= dist)
            {
                EnemyBase = RandomIndexInColumn(Grid.inst.mapWidth / 2);
                print("here");
                print(EnemyBase);
            }
            print("WutUp");
            GenerateMountain(4, Grid.inst.TileAt(PlayerBase), Grid.inst.TileAt(EnemyBase), TileType.MOUNTAIN);
            GenerateOutposts(50, 4);
        }

        /// <summary>
        /// Sets y to -x minus the drawn z, so x + y + z = 0. The drawn z starts at -x/2 and runs
        /// mapHeight further toward negative values.
        /// </summary>
        public CubeIndex RandomIndexInColumn(int x)
        {
            int y = Random.Range(-x/2, -(x / 2) - Grid.inst.mapHeight);
            return new CubeIndex(x, -x - y, y);
        }
    }
   

    //Grid References
    [SerializeField] public GameWorld g;
    [SerializeField] public GridSearch.ExpandingEntities enemy;
    /// <summary>
    /// Unlike enemy, player is not created in Start, so Start adds to the territory of the instance
    /// the component already holds.
    /// </summary>
    [SerializeField] GridSearch.ExpandingEntities player;
    public static GameManager inst;
    public MaskableGraphic FadeToBlacker;
    public MaskableGraphic Win;
    public MaskableGraphic Lose;
    public CameraMovement CM;
    public AudioClip knockyDoorBoi;

    static GridSearch.Heuristic ac;
    public float PropagationRate = 0.3f;
    void Start()
    {
        // The first GameManager to start becomes inst. GetNewOutpost reaches the world and enemy
        // through it.
        if (!inst) { inst = this; }
        g = new GameWorld();
        g.RefreshWorld();
        // Colouring happens after RefreshWorld because the base indices come from it.
        Grid.inst.SetTileMaterial(TileType.PLAYER, Grid.inst.TileAt(g.PlayerBase));
        Grid.inst.SetTileMaterial(TileType.ENEMY, Grid.inst.TileAt(g.EnemyBase));
        Grid.inst.SetTileMaterial(TileType.ALLIED, Grid.inst.TileAt(g.AlliedBase));
        enemy = new GridSearch.ExpandingEntities();
        enemy.startTileIndices = g.EnemyBase;
        enemy.h = GridSearch.EuclideanDistance;
        // The int overload excludes its upper bound, so Count makes every outpost a possible target.
        enemy.targetTileIndices = g.Outposts[Random.Range(0, g.Outposts.Count)];
        enemy.refreshRate = 6f;
        enemy.Type = TileType.ENEMY;
        player.territory.Add(Grid.inst.TileAt(g.PlayerBase));
        player.territory.AddRange(Grid.inst.TilesInRange(Grid.inst.TileAt(g.PlayerBase), 2));
        // Clears fog on the player's starting tiles, and the map is then refreshed so the change
        // shows.
        foreach (Tile i in player.territory) {i.FogOfWar = false; }
        Grid.inst.RefreshMap();
        StartCoroutine(GridSearch.EnemyExpand(enemy));
        
    }

    /// <summary>
    /// Retargets the enemy to a random outpost outside its territory. If six draws in a row land
    /// inside it, the method returns and the old target stays.
    /// </summary>
    public static void GetNewOutpost()
    {
        int i = Random.Range(0, inst.g.Outposts.Count);
        int j = 0;
        while (inst.enemy.territory.Contains( Grid.inst.TileAt(inst.g.Outposts[i])))
        {
            i = Random.Range(0, inst.g.Outposts.Count);
            j++;
            if (j > 5)
            { return; }
        }
        inst.enemy.targetTileIndices = inst.g.Outposts[i];
    }

    public void WinGame()
    {
        Debug.Log("Win!");
        FadeToBlacker.gameObject.SetActive(true);
        Win.gameObject.SetActive(true);
        // Both graphics start almost clear and fade fully in over one second. The true argument
        // makes the fade ignore time scale.
        FadeToBlacker.canvasRenderer.SetAlpha(.01f);
        Win.canvasRenderer.SetAlpha(.01f);
        FadeToBlacker.CrossFadeAlpha(1, 1, true);
        Win.CrossFadeAlpha(1, 1, true);
    }

    public void LoseGame()
    {

        Debug.Log("Lose!");
        FadeToBlacker.gameObject.SetActive(true);
        Lose.gameObject.SetActive(true);
        FadeToBlacker.canvasRenderer.SetAlpha(.01f);
        Lose.canvasRenderer.SetAlpha(.01f);
        // The losing fade takes three seconds, and SlightDelay runs alongside it.
        FadeToBlacker.CrossFadeAlpha(1, 3, true);
        Lose.CrossFadeAlpha(1, 3, true);
        StartCoroutine(SlightDelay());
    }
    void Update()
    {
    }

    IEnumerator SlightDelay()
    {
        // Each call adds another AudioSource to play the knock.
        gameObject.AddComponent<AudioSource>().PlayOneShot(knockyDoorBoi);
        yield return new WaitForSeconds(.5f);

        // Half a second after the sound starts, the camera glides to the door view.
        CM.CameraMove(5);
        yield break;
    }
}
