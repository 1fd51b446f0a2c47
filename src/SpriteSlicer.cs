/*
 * Breaks a sprite into a grid of physics chunks and scatters them. Slice copies the cached sprite
 * texture's pixels into rows and cuts them into sliceDimensions pieces. For each non-empty piece
 * it builds a GameObject with its own texture, sprite, optional collider and Rigidbody2D, then
 * pushes every chunk outward with random force, uplift and torque. The chunks live under a new
 * container carrying a second SpriteSlicer. Its StartKill fades or shrinks them after killDelay,
 * then destroys their textures, sprites and itself.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Effects/Sprite Slicer")]
public class SpriteSlicer : MonoBehaviour {

    #region Variables

    [Tooltip("On slicing, should chunks inherit this GameObject's properties, components, and children?")]
    public bool inheritParentPropterties = false;
    [Tooltip("Should the sprite slice when the script starts. (useful for testing)")]
    public bool sliceOnAwake = false;
    [Header("Collision")]
    [Tooltip("Should chunks have collision? (this will give chunks box colliders that try to get as close to the shape of the chunk)")]
    public bool chunksHaveCollision = false;
    [Tooltip("If using collision, will give chunks polygon colliders for more detailed collisions.(though polygonal colliders are more intensive for physics)")]
    public bool useAdvancedCollision = false;
    [Tooltip("The 2D physics material given to chunks.")]
    public PhysicsMaterial2D chunkPhysMat;
    [Header("Explosion Settings")]
    [Tooltip("Min and max values for the explosion force given to all the chunks.")]
    public Vector2 explosionForceRange;
    [Tooltip("Min and max values for the uplift modifier of the explosion")]
    public Vector2 explosionUpliftRange;
    [Tooltip("Min and max values for the angular velocity given to chunks on slicing.")]
    public Vector2 angularVelocityRange;
    [Tooltip("Should the mass listed above be divided into equal parts for each chunk?")]
    public bool splitMassAmongChunks = false;
    [Tooltip("The amount of linear drag each chunk is given.")]
    public float chunkLinearDrag = 0;
    [Tooltip("The amount of angular drag each chunk is given.")]
    public float chunkAngularDrag;
    [Tooltip("This option will fizzle the edges of each chunk a bit, this can create an interesting effect and sometimes make chunks look burnt.")]
    public bool fizzleEgdes = false;
    [Tooltip("If fizzling edges, how many pixels to fizzle from the edges of the chunk.")]
    public int pixelsToFizzle;
    [Tooltip("During the death of the chunks, they will shrink.")]
    public bool chunksShrinkOverDeath = false;

    [HideInInspector]
    public SpriteRenderer[] sprites;
    /// <summary>
    /// Refreshed every physics step, so Slice uses the renderer's sprite as of the last step or
    /// Start.
    /// </summary>
    private Sprite eSprite;

    [Header("General Settings")]
    [Tooltip("Destroy this GameObject on slicing?")]
    public bool destroyOriginalObject = true;   
        
    [Header("Slice Settings")]
    [Tooltip("Number of chunks to slice into horizontally and vertically.")]
    public Vector2 sliceDimensions = new Vector2(2, 2);
    [Tooltip("Mass given to each chunk.")]
    public float chunkMass = 1;
    [Tooltip("The amount of gravity each chunk is given.")]
    public float chunkGravityScale = 1;

    [Header("Lifetime Settings")]
    [Tooltip("The amount of time in seconds before the chunks start to die.")]
    public float killDelay = 2;
    [Tooltip("The amount of time in seconds it takes the chunks to die after the kill delay.")]
    public float killDuration = 1;
    [Tooltip("During the death of the chunks, they will fade.")]
    public bool chunksFadeOverDeath = true;
    #endregion
    [HideInInspector]
    public bool logdebug = true;
    // Use this for initialization
    void Start() {
        FixedUpdate();
        if (sliceOnAwake)
            Slice();
    }

    private void FixedUpdate()
    {
        // Slice reads the cached eSprite, so Start stores it too before a slice on start.
        if (GetComponent<SpriteRenderer>())
        {
            eSprite = GetComponent<SpriteRenderer>().sprite;
        }
        else
        {
            if (logdebug)
                Debug.LogError("The SpriteSlicer script required the attached GameObject to have a sprite renderer component.");
            return;
        }
    }

    public void Slice()
    {
        #region Material Generation
        //Gathers the required material to cut the sprite
        Texture2D sTex = eSprite.texture;
        // Pixels per world unit after scale: a sprite at 100 pixels per unit with scale 2 gives
        // 50, so a chunk starting at pixel column 64 lands 1.28 units right.
        Vector2 pixelsPerUnit = new Vector2(eSprite.pixelsPerUnit / transform.localScale.x, eSprite.pixelsPerUnit / transform.localScale.y);

        // GetPixels needs a readable texture and returns rows from the bottom up, so spriteMat[0]
        // is the bottom row. It reads the whole texture, not only the sprite's rect.
        Color[] pixels = sTex.GetPixels();

        int wid = sTex.width;
        int hei = sTex.height;

        GameObject chunksObj = new GameObject();
        chunksObj.name = "Chunks";
        // The container gets its own SpriteSlicer only to run the timed kill; it has no
        // SpriteRenderer, so logging is turned off to keep its FixedUpdate from reporting an error
        // every step.
        SpriteSlicer chunksController = chunksObj.AddComponent<SpriteSlicer>();
        chunksController.logdebug = false;
        chunksController.chunksFadeOverDeath = chunksFadeOverDeath;
        chunksController.chunksShrinkOverDeath = chunksShrinkOverDeath;
        chunksController.killDelay = killDelay;
        chunksController.killDuration = killDuration;



        //Gather pixels from that texture down onto an X by Y array
        System.Collections.Generic.List<Color[]> sprColours = new System.Collections.Generic.List<Color[]>();
        for (int y = 0; y < hei; y++)
        {
            System.Collections.Generic.List<Color> newRow = new System.Collections.Generic.List<Color>();
            int offset = y * wid;
            for (int x = 0; x < wid; x++)
            {
                newRow.Add(pixels[offset + x]);
            }
            sprColours.Add(newRow.ToArray());
        }
        Color[][] spriteMat = sprColours.ToArray(); //This has been double checked and doesn't need to be inverted.
        #endregion

        #region Chunk Generation     

        // The float is turned to text and parsed, so each dimension must be a whole number; 2.5
        // yields text that int.Parse rejects.
        int horChunks = int.Parse(sliceDimensions.x.ToString());
        int vertChunks = int.Parse(sliceDimensions.y.ToString());

        // Integer division drops leftover pixels: width 100 in 3 chunks gives 33 each, so column
        // 99 belongs to no chunk. A zero dimension divides by zero.
        int chunkWidth = wid / horChunks;
        int chunkHeight = hei / vertChunks;

        System.Collections.Generic.List<SpriteRenderer> sprs = new System.Collections.Generic.List<SpriteRenderer>();

        System.Collections.Generic.List<Rigidbody2D> bodies = new System.Collections.Generic.List<Rigidbody2D>();

        for (int vChunk = 0; vChunk < vertChunks; vChunk++)
        {
            int startRow = vChunk * chunkHeight;
            for (int hChunk = 0; hChunk < horChunks; hChunk++)
            {
                int startCol = hChunk * chunkWidth;

                Texture2D nTex = Instantiate(eSprite.texture);
                // A copy of the source texture resized to the chunk; SetPixels below overwrites
                // all of its contents.
                nTex.Resize(chunkWidth, chunkHeight);

                System.Collections.Generic.List<Color> nPixels = new System.Collections.Generic.List<Color>();


                int minH = chunkHeight;
                int maxH = 0;
                int minW = chunkWidth;
                int maxW = 0;
                // Stays true only while no pixel in the chunk has alpha above zero, so true here
                // means the chunk is empty.
                bool hasPixels = true;

                for (int cr = 0; cr < chunkHeight; cr++)
                {
                    for (int cc = 0; cc < chunkWidth; cc++)
                    {
                        Color pixel = spriteMat[startRow + cr][startCol + cc];

                        if (fizzleEgdes)
                        {
                            // The bands use <= and >=, so with pixelsToFizzle 2 and width 32,
                            // columns 0 to 2 and 30 to 31 fade. Alpha can drop below zero, and
                            // such pixels then count as empty.
                            if (cc <= pixelsToFizzle || cc >= (chunkWidth - pixelsToFizzle)
                                || cr <= pixelsToFizzle || cr >= (chunkHeight - pixelsToFizzle))
                            {
                                pixel.a -= Random.Range(0.2f, 1);
                            }

                        }

                        if (pixel.a > 0)
                        {
                            hasPixels = false;
                            // Opaque bounds are tracked only for the box collider, which is sized
                            // from them.
                            if (chunksHaveCollision && !useAdvancedCollision)
                            {
                                if (cc < minW)
                                    minW = cc;
                                if (cc > maxW)
                                    maxW = cc;
                                if (cr < minH)
                                    minH = cr;
                                if (cr > maxH)
                                    maxH = cr;
                            }
                        }
                        // Pixels are added row by row from the bottom, the order SetPixels
                        // expects.
                        nPixels.Add(pixel);
                    }
                }

                if (hasPixels) //Don't create a chunk if the chunk would be empty!
                {
                    Destroy(nTex);
                    continue;
                }

                nTex.SetPixels(nPixels.ToArray());
                nTex.Apply(false);

                GameObject nChunk;
                if (inheritParentPropterties)
                {
                    // A full copy keeps the original's components, colliders, Rigidbody2D and this
                    // slicer, which are cleaned out or reused below.
                    nChunk = Instantiate(gameObject);
                    sprs.Add(nChunk.GetComponent<SpriteRenderer>());
                    nChunk.GetComponent<SpriteRenderer>().sortingOrder = 7;
                }
                else
                {
                    nChunk = new GameObject();
                    sprs.Add(nChunk.AddComponent<SpriteRenderer>());
                    nChunk.GetComponent<SpriteRenderer>().sortingOrder = 7;
                }

                nChunk.name = "Chunk";

                nChunk.transform.SetParent(chunksObj.transform);
                // Centered pivot with the original pixels per unit; with the scale copied below,
                // the chunk appears at the same size it had inside the sprite.
                nChunk.GetComponent<SpriteRenderer>().sprite = Sprite.Create(nTex, new Rect(0, 0, nTex.width, nTex.height), new Vector2(0.5f, 0.5f), eSprite.pixelsPerUnit);
                // Offset by the chunk's bottom-left pixel; all chunks are shifted together later
                // so their mean position matches this object.
                nChunk.transform.position = new Vector3(transform.position.x + (startCol / pixelsPerUnit.x), transform.position.y + (startRow / pixelsPerUnit.y), transform.position.z);
                nChunk.transform.localScale = transform.localScale;

                //Clean out any colliders if there were any
                foreach (Collider2D col in nChunk.GetComponents<Collider2D>())
                {
                    Destroy(col);
                }

                //Add collider if enabled
                if (chunksHaveCollision)
                {
                    if (this.useAdvancedCollision)
                    {
                        PolygonCollider2D col = nChunk.AddComponent<PolygonCollider2D>();
                        col.sharedMaterial = chunkPhysMat;
                    }
                    else
                    {
                        BoxCollider2D col = nChunk.AddComponent<BoxCollider2D>();
                        col.sharedMaterial = chunkPhysMat;

                        // Box offset is the centre of the opaque bounds relative to the chunk
                        // centre: width 32, minW 4 and maxW 20 give 12 - 16 = -4 pixels, which is
                        // -0.04 units at 100 pixels per unit.
                        float off_X = ((maxW - minW) / 2f) + minW;
                        off_X -= chunkWidth / 2f;
                        float off_Y = ((maxH - minH) / 2f) + minH;
                        off_Y -=  chunkHeight/ 2f;


                        // Size is max minus min, so a single visible pixel column gives zero
                        // width.
                        // In the chunk's own units, since the chunk's scale applies to them.
                        col.size = new Vector2((maxW - minW) / eSprite.pixelsPerUnit, (maxH - minH) / eSprite.pixelsPerUnit);
                        col.offset = new Vector2(off_X / eSprite.pixelsPerUnit, off_Y / eSprite.pixelsPerUnit);

                    }
                }


                Rigidbody2D body;
                if (!nChunk.GetComponent<Rigidbody2D>())
                    body = nChunk.AddComponent<Rigidbody2D>();
                else
                    body = nChunk.GetComponent<Rigidbody2D>();

                body.mass = chunkMass;                
                if (splitMassAmongChunks)
                {
                    // Divided by every grid cell, including empty skipped ones, so 2 by 2 with
                    // mass 1 gives 0.25 each even if only three chunks exist.
                    body.mass /= (horChunks * vertChunks);
                }
                body.gravityScale = chunkGravityScale;
                body.drag = chunkLinearDrag;
                body.angularDrag = chunkAngularDrag;

                bodies.Add(body);

                // Only inherited chunks carry a copied slicer; this strips it so each chunk is a
                // plain physics piece.
                Destroy(nChunk.GetComponent<SpriteSlicer>());

            }
        }
        #endregion

        //Make the chunks explode away
        #region Add Explosion Force

        //First Get the different chunk positions.
        System.Collections.Generic.List<Vector3> positions = new System.Collections.Generic.List<Vector3>();

        foreach (Rigidbody2D rb in bodies.ToArray())
        {
            positions.Add(rb.transform.position);
        }

        //Net the Center Point of all the objects
        Vector3 centerPoint = Center(positions.ToArray());

        //This normalizes the difference below the center to the origin so thrown objects will fly away from the given sprite rather than off to one side.
        Vector3 diffOrigin = centerPoint - this.transform.position;
        
        // Radius in pixels is the larger texture side times 1.1, so 64 by 48 gives 70.4. Chunk
        // distances are in world units, so the distance falloff in AddExplosionForce stays close
        // to 1 for chunks near the sprite.
        float sprRad = wid;
        if (hei > sprRad)
            sprRad = hei;

        sprRad = sprRad * 1.1f;

        foreach (Rigidbody2D rb in bodies.ToArray())
        {
            // After this shift the chunks' mean position equals this object's position, the
            // explosion centre.
            rb.transform.position -= diffOrigin;

            float force = Random.Range(explosionForceRange.x, explosionForceRange.y);
            // Negated because AddExplosionForce subtracts it: uplift 5 with radius 70.4 gives an
            // upward multiplier of about 1.071.
            float uplift = -Random.Range(explosionUpliftRange.x, explosionUpliftRange.y);
            AddExplosionForce(rb, force, transform.position, sprRad, uplift);

            rb.AddTorque(modTorque());
        }
        #endregion

        // The container must get its sprites before StartKill, since KillCo reads them. The
        // coroutine runs on the container, so deactivating this object below does not stop it.
        chunksController.sprites = sprs.ToArray();
        chunksController.StartKill();

        if (destroyOriginalObject)
            gameObject.SetActive(false);
    }

    #region Private Functions
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so ri is 0 or 1 and either sign comes half
    /// the time.
    /// </summary>
    private float modTorque() // Modifies the existing torque randomly to create more variation.
    {
        int ri = Random.Range(0, 2);
        float torque = Random.Range(angularVelocityRange.x, angularVelocityRange.y);
        if (ri == 0)
            return torque;
        else
            return -torque;
    }

    private Vector3 Center(Vector3[] positions) // Gets the center position of an array of positions.
    {
        Vector3 cen = Vector3.zero;
        for (int p = 0; p < positions.Length; p++)
        {
            cen += positions[p];
        }
        // An empty array divides by zero length and gives a NaN vector.
        cen = cen / positions.Length;

        return cen;
    }

    private void AddExplosionForce(Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
    {
        Vector3 dif = body.transform.position - explosionPosition;

        // Falloff is linear in distance: a chunk 0.5 units from the centre with radius 70.4 keeps
        // about 99.3% of the force.
        float forceMod = 1 - dif.magnitude / explosionRadius;

        Vector3 fNorm = (dif.normalized * explosionForce) * forceMod;
        body.AddForce(fNorm);


        float upMod = 1 - upliftModifier / explosionRadius;

        // The upward push is independent of distance and scales the full force by upMod.
        Vector3 fUp = Vector2.up * explosionForce * upMod;
        body.AddForce(fUp);
    }

    /// <summary>
    /// Needs sprites to be set and non-empty when fading or shrinking, since KillCo reads
    /// sprites[0].
    /// </summary>
    public void StartKill()
    {
        StartCoroutine(KillCo());
    }

    private IEnumerator KillCo()
    {
        yield return new WaitForSeconds(killDelay);
        if (chunksShrinkOverDeath || chunksFadeOverDeath)
        {
            bool done = false;
            float tm = 0;

            // All chunks take the first chunk's scale as base; they were all given the sliced
            // object's scale.
            Vector3 tScale = sprites[0].transform.localScale;

            while (!done)
            {
                // Lerp clamps its factor, so pow runs from 1 down to 0 and stays 0 once tm passes
                // 1.
                float pow = Mathf.Lerp(1, 0, tm);
                foreach (SpriteRenderer sp in sprites)
                {
                    if (chunksShrinkOverDeath)
                        sp.transform.localScale = (tScale) * pow;
                    if (chunksFadeOverDeath)
                    {
                        Color nC = sp.color;
                        // Alpha is only lowered, so a renderer already fainter than pow keeps its
                        // alpha until pow drops below it.
                        if (pow < nC.a)
                        {
                            nC.a = pow;
                            sp.color = nC;
                        }
                    }
                }

                if (tm <= 1)
                {
                    // With killDuration 1 at 60 frames a second this takes about 60 frames; one
                    // more frame runs at pow 0 before done is set.
                    tm += Time.deltaTime / killDuration;
                }
                else
                    done = true;
                yield return new WaitForEndOfFrame();
            }
        }
        else
            yield return new WaitForSeconds(killDuration);

        // Destroying the container also destroys every chunk parented to it, but not the
        // textures and sprites Slice made for them.
        foreach (SpriteRenderer sp in sprites)
        {
            Destroy(sp.sprite.texture);
            Destroy(sp.sprite);
        }
        Destroy(this.gameObject);
    }
    #endregion
}
