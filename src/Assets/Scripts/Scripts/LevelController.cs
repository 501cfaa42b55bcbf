/*
 * Builds a square level of nbCol by nbCol tiles when the scene starts. It frames the camera, lays
 * the floor, puts wall segments and corners around it, gives each Table a random material and
 * counts Point pickups into the controller. Start calls Hook before Initialize because Hook binds
 * PointNumberText, which the count writes to.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{

    public GameObject Floor;
    public GameObject Wall;
    public GameObject WallCorner;
    public float nbCol;
    public GameObject[] tables;
    GameObject[] Points;
    GameObject[] PointsMultiple;
    public Material[] TableVariant;
    public Vector2 playerSpawn;
    public Vector2[] enemiesSpawn;
    GameController controller;

    public Camera MainCamera;

    void Start()
    {
        controller = GameObject.Find("GameController").GetComponent<GameController>();
        controller.Hook(this);
        Initialize();
    }

    public void Initialize()
    {
        MainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        // Centres the camera on the grid with a small margin. With nbCol 10 the tiles sit at 0 to
        // 9, the camera goes to (4.5, 4.5) and orthographicSize 5.1 shows 10.2 units of height.
        MainCamera.gameObject.transform.position = new Vector3((nbCol / 2) - 0.5f, (nbCol / 2) - 0.5f, -0.2f);

        MainCamera.orthographicSize = (nbCol / 2) + 0.1f;

        GameObject Floors = new GameObject("Floors");
        GameObject Borders = new GameObject("Borders");

        //Generation du Sol
        for (int i = 0; i < nbCol; i += 1)
        {
            for (int j = 0; j < nbCol; j += 1)
            {
                // One floor tile per integer cell, placed slightly behind the walls at z 0.01.
                GameObject floor = Instantiate(Floor, new Vector3(i, j, 0.01f), new Quaternion(0, 0, 0, 0));
                floor.name = i.ToString() + j.ToString();
                floor.transform.SetParent(Floors.transform);
            }
        }

        //Generation des murs

        for (float i = -0.25f; i < nbCol - 0.25f; i += 0.5f)
        {
            // Walls come in half-unit segments. With nbCol 10, i runs -0.25, 0.25 and on to 9.25,
            // giving 20 segments per side, each 0.57 outside the outer tile centres.
            GameObject BottomWall = Instantiate(Wall, new Vector3(i, -0.57f, 0f), Quaternion.identity);
            BottomWall.name = "Bottom " + i;
            BottomWall.transform.SetParent(Borders.transform);

            GameObject TopWall = Instantiate(Wall, new Vector3(i, nbCol - 1f + 0.57f, 0f), Quaternion.Euler(new Vector3(0, 0, -180)));
            TopWall.name = "Top " + i;
            TopWall.transform.SetParent(Borders.transform);

            GameObject LeftWall = Instantiate(Wall, new Vector3(-0.57f, i, 0f), Quaternion.Euler(new Vector3(0, 0, -90)));
            LeftWall.name = "Left " + i;
            LeftWall.transform.SetParent(Borders.transform);

            GameObject RightWall = Instantiate(Wall, new Vector3(nbCol - 1f + 0.57f, i, 0f), Quaternion.Euler(new Vector3(0, 0, 90)));
            RightWall.name = "Right " + i;
            RightWall.transform.SetParent(Borders.transform);


        }

        //Generation des Coins

        GameObject BottomLeftCorner = Instantiate(WallCorner, new Vector3(-0.57f, -0.57f, 0f), Quaternion.Euler(new Vector3(0, 0, 270)));
        BottomLeftCorner.name = "BottomLeftCorner";
        BottomLeftCorner.transform.SetParent(Borders.transform);

        // nbCol - 0.43 equals nbCol - 1 + 0.57, so the corners sit where the wall lines meet.
        GameObject BottomRightCorner = Instantiate(WallCorner, new Vector3(nbCol - 0.43f, -0.57f, 0f), Quaternion.Euler(new Vector3(0, 0, 0)));
        BottomRightCorner.name = "BottomRightCorner";
        BottomRightCorner.transform.SetParent(Borders.transform);

        GameObject TopLeftCorner = Instantiate(WallCorner, new Vector3(-0.57f, nbCol - 0.43f, 0f), Quaternion.Euler(new Vector3(0, 0, 180)));
        TopLeftCorner.name = "TopLeftCorner";
        TopLeftCorner.transform.SetParent(Borders.transform);

        GameObject TopRightCorner = Instantiate(WallCorner, new Vector3(nbCol - 0.43f, nbCol - 0.43f, 0f), Quaternion.Euler(new Vector3(0, 0, 90)));
        TopRightCorner.name = "TopRightCorner";
        TopRightCorner.transform.SetParent(Borders.transform);

        //Generation des meubles

        tables = GameObject.FindGameObjectsWithTag("Table");
        for (int i = 0; i != tables.Length; i++)
        {
            TableVariation(tables[i]);
        }

        //Generation des points

        controller.PointCount = 0;
        // Only Point-tagged objects are counted, so MultiplePoint pickups do not affect the count
        // that AddPoint lowers to finish the level.
        Points = GameObject.FindGameObjectsWithTag("Point");
        for (int i = 0; i != Points.Length; i++)
        {
            controller.PointCount += 1;
        }
        controller.PointNumberText.text = "X " + controller.PointCount.ToString();

    }


    void TableVariation(GameObject table)
    {

        MeshRenderer TableMesh = table.GetComponent<MeshRenderer>();
        // The integer Random.Range excludes its upper bound, so every index is valid as long as
        // TableVariant is not empty.
        TableMesh.material = TableVariant[Random.Range(0, TableVariant.Length)];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
