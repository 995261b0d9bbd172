/*
 * Drops one row of falling blocks when the scene starts. Each column gets a block and a hazard,
 * both parented to a new object with a Rigidbody2D so they fall together under objectGravityScale.
 * SpawnBlocks places a single column's pair the same way, but with horizontal motion and rotation
 * frozen. In the editor, OnDrawGizmos draws the row and a blockRows-deep grid below it.
 */
using UnityEngine;

public class BlockSpawner : MonoBehaviour {

    [Header("Prefab Objects")]
    public GameObject blockObject;
    public GameObject dangerObject;

    public Vector2 blockSize = new Vector2(100, 100);
    /// <summary>
    /// Added once to the block row's start position, shifting every block right and up.
    /// </summary>
    public Vector2 blockSizeOffset = new Vector2(50, 50);

    public float objectGravityScale = 100f;

    public Vector2 dengerSizeOffset = new Vector2(11, 11);

    public int blockCols = 10;
    public int blockRows = 8;

    void Start () {

        if (blockObject != null && dangerObject != null)
        {
            Vector3 posBlock = transform.position;
            Vector3 posDanger = posBlock;

            posBlock.x += blockSizeOffset.x;
            posBlock.y += blockSizeOffset.y;

            // The hazard starts from the unshifted position and drops by blockSize.y minus
            // dengerSizeOffset.y. With the defaults it sits 89 below the spawner while blocks sit
            // 50 above, 139 apart.
            posDanger.y -= blockSize.y - dengerSizeOffset.y;

            for (int j = 0; j < blockCols; j++)
            {

                // Both positions advance before spawning, so with defaults the blocks land at
                // x+150, x+250 and so on, and the hazards at x+100, x+200.
                posBlock.x += blockSize.x;
                posDanger.x += blockSize.x;

                GameObject goBlock = Instantiate(blockObject, posBlock, Quaternion.identity);
                // The parent is placed at the block, so both children fall as one body carried by
                // its Rigidbody2D.
                GameObject goParent = new GameObject();
                goParent.transform.position = posBlock;
                goParent.name = "Parent Danger";
                Rigidbody2D rb = goParent.AddComponent(typeof(Rigidbody2D)) as Rigidbody2D;
                rb.gravityScale = objectGravityScale;

                GameObject goDanger = Instantiate(dangerObject, posDanger, Quaternion.identity);

                goBlock.transform.parent = goParent.transform;
                goDanger.transform.parent = goParent.transform;
            
            }
           
        }
    }
	
	void Update () {
	
	}

    void SpawnBlocks(Vector2 _size, Vector2 _position, Vector2 _offset, int _col)
    {
        // This jumps straight to column _col instead of stepping, so _col 0 matches the first
        // column built in Start.
        _position.x += blockSize.x * _col;

        Vector2 _pos = _position;

        _position.x += blockSizeOffset.x;
        _position.y += blockSizeOffset.y;

        _pos.y -= blockSize.y - dengerSizeOffset.y;

        _position.x += blockSize.x;
        _pos.x += blockSize.x;

        GameObject goBlock = Instantiate(blockObject, _position, Quaternion.identity);
        GameObject goParent = new GameObject();
        goParent.transform.position = _position;
        goParent.name = "Parent Danger";
        Rigidbody2D rb = goParent.AddComponent(typeof(Rigidbody2D)) as Rigidbody2D;
        rb.gravityScale = objectGravityScale;
        // Unlike the pairs from Start, this pair can only fall straight down without turning.
        rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;

        GameObject goDanger = Instantiate(dangerObject, _pos, Quaternion.identity);

        goBlock.transform.parent = goParent.transform;
        goDanger.transform.parent = goParent.transform;
        
    }


    void OnDrawGizmos()
    {

        Vector3 relativePos = transform.position;
        Vector3 relativeSizePos = relativePos;
        
        Gizmos.color = Color.cyan;
        for (int j = 0; j < blockCols; j++)
        {
            // The cyan row has one cube per column, the first one blockSize.x right of the
            // spawner, ignoring blockSizeOffset.
            relativeSizePos.x += blockSize.x;
            Gizmos.DrawWireCube(relativeSizePos, blockSize);
        }

        Gizmos.color = Color.green;
        for (int j = 0; j < blockCols; j++)
        {
            relativePos.x += blockSize.x;
            Vector3 startPos = relativePos;
            for (int i = 0; i < blockRows; i++)
            {
                // Each green column steps down blockSize.y per row, so the grid begins one row
                // below the cyan row.
                relativePos.y -= blockSize.y;

                Gizmos.DrawWireCube(relativePos, blockSize);
            }

            // This restores the height so the next column starts from the top again.
            relativePos.y = startPos.y;
        }

    }
}
