/*
 * Builds a scrolling track out of pooled pieces placed under mover, and keeps feeding it new
 * pieces. Start fills six pools of seven inactive prefabs, one pool per piece type. It then loads
 * either a world's level list or the endless tier list from JSON, sets up music, beat timing and
 * 3D backgrounds, and lays four static pieces. Spawn, SpawnEndless and SpawnInverso each pop a
 * pooled piece, attach obstacles at lane and row coordinates from the JSON, carry over the
 * emission colors of mover's last child and append the new piece. After a level, Spawn inserts
 * static pieces, then loads the next level or world or changes scene; addInstancia puts pieces
 * back in the pools.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class PieceManager : MonoBehaviour
{

    /// <summary>
    /// Parent of the live track pieces; its last child is treated as the newest piece, and every
    /// spawn reads that child's tag and colors before appending another.
    /// </summary>
    public Transform mover;
    /// <summary>
    /// One JSON text per world, indexed by _mundo (MundoAct - 1); each holds a "data" array of
    /// levels.
    /// </summary>
    public TextAsset[] mundos;
    /// <summary>
    /// JSON whose "data" array holds the difficulty tiers used by endless mode; element 3 of each
    /// tier lists its modules.
    /// </summary>
    public TextAsset endless;
    /// <summary>
    /// Piece prefabs by type; Start pools seven copies of each of the first six, and a module's
    /// tipoVia indexes both this array and the pools.
    /// </summary>
    public GameObject[] pieces;
    /// <summary>
    /// Obstacle prefabs indexed by the third number of each JSON object entry; entries 14 and 15
    /// are placed centred on the piece instead of in a lane.
    /// </summary>
    public GameObject[] obstaculos;
    /// <summary>
    /// One 3D background prefab per world index; endless mode always uses entry 0.
    /// </summary>
    public GameObject[] backgrounds;
    public Material[] materialIndex;
    public GameObject esferaIzq;
    public GameObject esferaDer;
    public GameObject beatMov;
    public GameObject beatManager1;
    public GameObject beatManager2;
    /// <summary>
    /// Difficulty icons indexed by GameManager.Difficulty, shown on the canvas whenever a level or
    /// the endless list loads.
    /// </summary>
    public Sprite[] dificultades;
    public GameObject backElements;

    [SerializeField]
    private GameObject _background1;
    [SerializeField]
    private GameObject _background2;
    [SerializeField]
    private GameObject _nextBackground1;
    [SerializeField]
    private GameObject _nextBackground2;
    public GameObject canvas;
    public GameObject adsInterface;

    /// <summary>
    /// Six stacks of inactive pieces, one per piece type. Spawns read and remove the last element,
    /// and addInstancia pushes a piece back. When a list is empty, the next take of that type
    /// throws, because the List indexer rejects Count - 1 = -1.
    /// </summary>
    private IList<GameObject>[] instancias = new IList<GameObject>[6];

    /// <summary>
    /// _mundo is the zero-based world index and _nivel the zero-based starting level; lastsong
    /// holds the previous random endless track so the draw can skip it.
    /// </summary>
    private int _mundo, _nivel, lastsong;
    private NewLevelManager levelManager;
    private CambioColor cambioIzq, cambioDer;
    private int colorIzq, colorDer;
    /// <summary>
    /// Set by Spawn when the level's modules run out; the next level loads once the static pieces
    /// after it have been placed.
    /// </summary>
    private bool cambioNivel;

    private GameObject pieza;
    private GameObject obstaculo;
    /// <summary>
    /// tipoVia of each module of the current level, in track order; position indexes it.
    /// </summary>
    private int[] modulos;
    /// <summary>
    /// Index of the next module to place: it counts up from 0 through the level and is negative
    /// while static pieces fill the gap between levels.
    /// </summary>
    private int position;

    /// <summary>
    /// Piece types per endless tier: modulosEndless[tier][k] is the tipoVia of that tier's module
    /// k.
    /// </summary>
    private int[][] modulosEndless;
    [SerializeField]
    private int endlessDif, percent, piecesToIncreaseSpeed, currentPiece;

    private int numObjetos;
    /// <summary>
    /// Lane X and row Z of the most recently placed obstacle; SpawnEndless reuses posicionZ for its
    /// periodic extra obstacle.
    /// </summary>
    private float posicionX, posicionZ;
    /// <summary>
    /// arrPosX maps a lane index 0–3 to X; arrPosZ maps a row index to Z along a piece, with 5 rows
    /// in levels and 12 in endless.
    /// </summary>
    private float[] arrPosX, arrPosZ;
    /// <summary>
    /// Whether the indicator spheres have received their starting colors; set on the first spawn.
    /// </summary>
    private bool colorInicio;
    [SerializeField]
    private int waitTime;


    // Para cargar los niveles
    private int numNiveles, nivelActual;
    /// <summary>
    /// In level mode this holds the current level's module array; in endless mode it holds the
    /// whole tier array, so the two spawn paths index it differently.
    /// </summary>
    private JSONNode nodoLevel;

    /// <summary>
    /// Current background pair; Start and the loaders point all four background slots at the same
    /// prefab, and only this pair can be assigned from outside.
    /// </summary>
    public GameObject Back1
    {
        get { return _background1; }
        set { _background1 = value; }

    }

    public GameObject Back2
    {
        get { return _background2; }
        set { _background2 = value; }

    }

    /// <summary>
    /// Read-only access to the next-background prefabs, which cargarNivel and cargarEndless set.
    /// </summary>
    public GameObject NextBack1
    {
        get { return _nextBackground1; }

    }

    public GameObject NextBack2
    {
        get { return _nextBackground2; }

    }

    // Use this for initialization
    void Start()
    {
        // With no previous song, the endless draw below only has to skip 13.
        lastsong = -1;
        Singleton<SoundUI>.Instance.ChangeSFXClip(0);
        cambioIzq = esferaIzq.GetComponent<CambioColor>();
        cambioDer = esferaDer.GetComponent<CambioColor>();
        levelManager = canvas.GetComponent<NewLevelManager>();

        //Instanciamos tipos de piezas
        for (int i = 0; i < 6; i++)
        {
            // Each copy is created inactive at this object's transform; pieces cycle through these
            // lists instead of being instantiated on every spawn.
            instancias[i] = new List<GameObject>();
            for (int j = 0; j < 7; j++)
            {
                instancias[i].Add(Instantiate(pieces[i], transform.position, transform.rotation));
                instancias[i][j].SetActive(false);
            }
        }
        // -1 marks the level count as not yet read; the first loader call fills it from the JSON.
        numNiveles = -1;

        if (Singleton<GameManager>.Instance.Estado != "endless")
        {
            // Four lane X values and five row Z values 7.2 apart, so row 0 sits at +14.4 and row 4
            // at -14.4 along a piece.
            arrPosX = new float[] { -8, -3, 3, 8 };
            arrPosZ = new float[] { 14.4f, 7.2f, 0, -7.2f, -14.4f };
            // Colocamos el mundo
            _mundo = Singleton<GameManager>.Instance.MundoAct - 1;
            _nivel = Singleton<GameManager>.Instance.NivelAct - 1;

            //SELECCION DE MUSICA
            Singleton<SoundUI>.Instance.ChangeMusicClip(Singleton<GameManager>.Instance.MundoAct + 3);
            // The music clip is the world number plus 3, so world 1 plays clip 4. The 2D beat
            // background gets a per-world interval, for example 0.3 for world 1 and 0.19 for world
            // 4, set identically on both beat managers.
            if (Singleton<GameManager>.Instance.Options.background2D)
            {
                beatMov.SetActive(true);
                switch (Singleton<GameManager>.Instance.MundoAct)
                {
                    case 1:
                        beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(3 / 10.0f);
                        beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(3 / 10.0f);
                        break;
                    case 2:
                        beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.4f);
                        beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.4f);
                        break;
                    case 3:
                        beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.3f);
                        beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.3f);
                        break;
                    case 4:
                        beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.19f);
                        beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.19f);
                        break;
                    case 5:
                        beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.25f);
                        beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.25f);
                        break;
                    case 6:
                        beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(245 / 1000f);
                        beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(245 / 1000f);
                        break;
                    case 7:
                        beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(295 / 1000f);
                        beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(295 / 1000f);
                        break;
                    case 8:
                        beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.4f);
                        beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.4f);
                        break;
                }
            }
            Singleton<SoundUI>.Instance.PlayMusic();

            if (Singleton<GameManager>.Instance.Options.background3D && Singleton<GameManager>.Instance.Options.lights)
            {
                // All four background slots point to the same world prefab; copies go at z = 50
                // and z = -125 under the first two children of backElements.
                _background1 = _background2 = _nextBackground1 = _nextBackground2 = backgrounds[_mundo];
                GameObject back1 = Instantiate(_background1, new Vector3(0, 0, 50), Quaternion.Euler(Vector3.zero));
                GameObject back2 = Instantiate(_background2, new Vector3(0, 0, -125), Quaternion.Euler(Vector3.zero));
                back1.transform.parent = backElements.transform.GetChild(0);
                back2.transform.parent = backElements.transform.GetChild(1);
            }

            // nivelActual is both the level loaded now and the one reported as finished later;
            // Spawn advances it.
            nivelActual = _nivel;
            //Cargamos el nivel correspondiente
            cargarNivel(nivelActual);
        }
        else
        {
            // Endless mode stops whatever is playing before choosing a random track.
            Singleton<SoundUI>.Instance.StopAllSounds();

            //SELECCION DE MUSICA
            int randomSong = UnityEngine.Random.Range(5, 16);
            while (randomSong == 13 || randomSong == 16 || randomSong == lastsong) randomSong = UnityEngine.Random.Range(5, 16);
            // randomSong comes from Random.Range(5, 16), which for ints returns 5 to 15; the loop
            // redraws 13 and a repeat of lastsong.
            lastsong = randomSong;
            Singleton<SoundUI>.Instance.ChangeMusicClip(randomSong);
            if (Singleton<GameManager>.Instance.Options.background2D)
            {
                beatMov.SetActive(true);
                beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.4f);
                beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.4f);
            }
            Singleton<SoundUI>.Instance.PlayMusic();

            arrPosX = new float[] { -8, -3, 3, 8 };
            // Twelve rows 3 units apart, from +16.5 down to -16.5, a finer grid than the five
            // level rows.
            arrPosZ = new float[] { 16.5f, 13.5f, 10.5f, 7.5f, 4.5f, 1.5f, -1.5f, -4.5f, -7.5f, -10.5f, -13.5f, -16.5f };

            if (Singleton<GameManager>.Instance.Options.background3D && Singleton<GameManager>.Instance.Options.lights)
            {
                _background1 = _background2 = _nextBackground1 = _nextBackground2 = backgrounds[0];
                GameObject back1 = Instantiate(_background1, new Vector3(0, 0, 50), Quaternion.Euler(Vector3.zero));
                GameObject back2 = Instantiate(_background2, new Vector3(0, 0, -125), Quaternion.Euler(Vector3.zero));
                back1.transform.parent = backElements.transform.GetChild(0);
                back2.transform.parent = backElements.transform.GetChild(1);
            }

            //Cargamos el nivel endless
            cargarEndless();
            // Endless starts at tier 0 with no chance of drawing the next tier; once the last tier
            // is reached, every 15th piece gets an extra obstacle.
            endlessDif = 0;
            percent = 0;
            piecesToIncreaseSpeed = 15;
            currentPiece = 0;
        }


        // These assignments run after the loader, so the Position of 36 written by cargarNivel or
        // cargarEndless is replaced by 0 here.
        waitTime = 3;
        position = 0;
        colorInicio = false;
        Singleton<GameManager>.Instance.Position = 0;

        //Inicializamos las vias de la cinta
        inicializar();

        // Resets the count of levels cleared without dying, which Spawn compares with LvlSinMorir
        // to open the ad interface.
        Singleton<AdManager>.Instance.LvlActSinMorir = 0;

    }

    /// <summary>
    /// Returns a piece to the top of pool num, parked at (0, 1, 0) and inactive. num must match the
    /// piece's type so that later spawns of that type get the right prefab.
    /// </summary>
    public void addInstancia(int num, GameObject objeto)
    {
        objeto.transform.position = new Vector3(0f, 1f, 0);
        objeto.SetActive(false);
        instancias[num].Add(objeto);
    }
    //Cargamos un nivel indicado por parámetro
    private void cargarNivel(int num)
    {

        string file = string.Empty;

        // Only the next-background pair is set to the current world's prefab; Back1 and Back2 keep
        // their values.
        if (Singleton<GameManager>.Instance.Options.background3D && Singleton<GameManager>.Instance.Options.lights)
        {
            _nextBackground1 = _nextBackground2 = backgrounds[_mundo];
        }

        //Devuelve toda la informacion correspondiente a la clase JSON (mundo). Tendremos un archivo JSON por cada mundo.
        file = mundos[_mundo].text;

        // The world file is parsed again on every level load; each element of data is [colors,
        // title, subtitle, modules].
        JSONNode jsLevel = JSON.Parse(file);
        // The level count is read only while it is still -1, so later loads, including those for
        // the next world, keep the first count.
        if (numNiveles == -1)
        {
            numNiveles = jsLevel["data"].Count;
        }

        //Se almacena la informacion pertinente para el nivel indicado 
        modulos = new int[jsLevel["data"][num][3].Count];

        // Element 0 is a pair of color indexes for the left and right spheres, applied later by
        // iniciarColor.
        colorIzq = jsLevel["data"][num][0][0].AsInt;
        colorDer = jsLevel["data"][num][0][1].AsInt;
        string title = (string)jsLevel["data"][num][1];
        string subtitle = (string)jsLevel["data"][num][2];

        // Canvas children 3 and 4 show the title and subtitle, and the first child of child 2
        // shows the difficulty icon; these indexes depend on the order of the canvas hierarchy.
        canvas.transform.GetChild(3).gameObject.GetComponent<Text>().text = title;
        canvas.transform.GetChild(4).gameObject.GetComponent<Text>().text = subtitle;
        canvas.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Image>().sprite = dificultades[Singleton<GameManager>.Instance.Difficulty];

        for (int i = 0; i < modulos.Length; i++)
        {
            // Each module is a JSON object whose tipoVia selects the piece pool; its objetos list
            // is read only at spawn time.
            modulos[i] = jsLevel["data"][num][3][i]["tipoVia"].AsInt;
        }

        // Kept so Spawn and respawnObstaculos can read each module's objects by track index.
        nodoLevel = jsLevel["data"][num][3];
        levelManager.setActivarAnim(true);
        Singleton<GameManager>.Instance.Position = 36f;

    }

    //Cargamos el nivel endless
    private void cargarEndless()
    {

        string file = string.Empty;

        if (Singleton<GameManager>.Instance.Options.background3D && Singleton<GameManager>.Instance.Options.lights)
        {
            _nextBackground1 = _nextBackground2 = backgrounds[0];
        }

        //Devuelve toda la informacion correspondiente al nivel endless.
        file = endless.text;

        JSONNode jsLevel = JSON.Parse(file);
        if (numNiveles == -1)
        {
            numNiveles = jsLevel["data"].Count;
        }

        //Se almacena la informacion pertinente para el nivel indicado 
        modulosEndless = new int[numNiveles][];
        for (int i = 0; i < numNiveles; i++)
        {
            modulosEndless[i] = new int[jsLevel["data"][i][3].Count];
        }
        for (int i = 0; i < modulosEndless.Length; i++)
        {
            for (int j = 0; j < modulosEndless[i].Length; j++)
            {
                modulosEndless[i][j] = jsLevel["data"][i][3][j]["tipoVia"].AsInt;
            }
        }

        // Endless mode uses fixed starting sphere colors 0 and 4, with ENDLESS as the title and a
        // blank subtitle.
        colorIzq = 0;
        colorDer = 4;
        string title = "ENDLESS";
        string subtitle = " ";

        canvas.transform.GetChild(3).gameObject.GetComponent<Text>().text = title;
        canvas.transform.GetChild(4).gameObject.GetComponent<Text>().text = subtitle;
        canvas.transform.GetChild(2).GetChild(0).gameObject.GetComponent<Image>().sprite = dificultades[Singleton<GameManager>.Instance.Difficulty];

        // The whole tier array is kept, so SpawnEndless reaches a module's objects through
        // nodoLevel[tier][3][k].
        nodoLevel = jsLevel["data"];
        Singleton<GameManager>.Instance.Position = 36f;

    }


    //Genera las vias normales segun el JSON
    public IEnumerator Spawn()
    {

        // Places the piece after the one GameManager reports as last. Inside the level range, the
        // piece is popped from the pool of that module's type and stays out of it until
        // addInstancia returns it; otherwise a static type-0 piece is used. All work happens
        // before the single yield, so each run places exactly one piece.
        position = Singleton<GameManager>.Instance.ultimaPos() + 1;

        if (position < modulos.Length && position >= 0)
        {

            //Buscamos la pieza correspondiente al modulo
            pieza = instancias[modulos[position]][instancias[modulos[position]].Count - 1];
            instancias[modulos[position]].RemoveAt(instancias[modulos[position]].Count - 1);
            pieza.SetActive(true);

            //Se miran los objetos de la via (obstaculos y valla)
            numObjetos = nodoLevel[position]["objetos"].Count;
            if (numObjetos > 0)
            {
                //Por cada objeto se ajusta a la posicion correspondiente
                for (int i = 0; i < numObjetos; i++)
                {
                    // Each object entry is [row, lane, prefab]: for example, [2, 1, 3] puts
                    // obstacles[3] at x = arrPosX[1] = -3 and z = arrPosZ[2] = 0.
                    int altura = nodoLevel[position][1][i][0].AsInt;
                    int carril = nodoLevel[position][1][i][1].AsInt;
                    int obs = nodoLevel[position][1][i][2].AsInt;

                    posicionX = arrPosX[carril];
                    posicionZ = arrPosZ[altura];

                    //Instanciamos el objeto
                    obstaculo = Instantiate(obstaculos[obs], new Vector3(posicionX, transform.position.y + 1, posicionZ), transform.rotation);
                    // Parented to the piece so the obstacle scrolls with it; the local position
                    // set next replaces the world position passed to Instantiate.
                    obstaculo.transform.parent = pieza.transform;
                    // Prefabs 14 and 15 ignore the lane and sit centred at local height 4. Prefab
                    // 14 is also given a rotation, assigned after parenting as a world rotation.
                    if (obs == 14 || obs == 15)
                    {
                        obstaculo.transform.localPosition = new Vector3(0, 4, posicionZ);
                        if (obs == 14)
                        {
                            obstaculo.transform.rotation = new Quaternion(0, 180, 0, 0);
                        }
                    }
                    else
                    {
                        obstaculo.transform.localPosition = new Vector3(posicionX, 1, posicionZ);
                    }
                }
            }
        }
        else
        {
            // Running past the last module starts the gap: position becomes -waitTime (-3) and
            // cambioNivel is set. Indexes that are already negative, such as -2 or -1, also land
            // here and only get a static piece.
            if (position >= modulos.Length)
            {
                position = -waitTime;
                cambioNivel = true;
            }

            //Si el nivel ha acabado, cargamos una via estatica
            pieza = instancias[0][instancias[0].Count - 1];
            instancias[0].RemoveAt(instancias[0].Count - 1);
            pieza.SetActive(true);
        }
        //Ponemos un indicador de posicion (para los beat)
        pieza.GetComponent<ViaColor>().position = position;

        //Colocamos el tipo de la via
        GameObject ultimo = mover.GetChild(mover.childCount - 1).gameObject;
        // Child 4 of every piece holds the two emissive strip renderers. The new piece copies the
        // previous piece's _EmisColor values, swapped when the previous piece is tagged Via5 or
        // Via6, and records color 1 for a swap and 0 otherwise. Reading .material gives each
        // renderer its own material instance, so these colors stay on this piece.
        Renderer ultimoRenderer1 = ultimo.transform.GetChild(4).GetChild(0).gameObject.GetComponent<Renderer>();
        Renderer ultimoRenderer2 = ultimo.transform.GetChild(4).GetChild(1).gameObject.GetComponent<Renderer>();
        Renderer actRenderer1 = pieza.transform.GetChild(4).GetChild(0).gameObject.GetComponent<Renderer>();
        Renderer actRenderer2 = pieza.transform.GetChild(4).GetChild(1).gameObject.GetComponent<Renderer>();
        if (ultimo.tag == "Via5" || ultimo.tag == "Via6")
        {
            pieza.GetComponent<ViaColor>().color = 1;
            actRenderer1.material.SetColor("_EmisColor", ultimoRenderer2.material.GetColor("_EmisColor"));
            actRenderer2.material.SetColor("_EmisColor", ultimoRenderer1.material.GetColor("_EmisColor"));
        }
        else
        {
            pieza.GetComponent<ViaColor>().color = 0;
            actRenderer1.material.SetColor("_EmisColor", ultimoRenderer1.material.GetColor("_EmisColor"));
            actRenderer2.material.SetColor("_EmisColor", ultimoRenderer2.material.GetColor("_EmisColor"));
        }

        // As mover's new last child, this piece supplies the tag and colors for the next spawn.
        pieza.transform.parent = mover;

        // The increment reaches 0 only after the piece at index -1 is placed, and together with
        // cambioNivel that triggers the level change. With waitTime 3, static pieces -3, -2 and -1
        // come first if each spawn follows the previous index.
        position++;

        //Si hemos acabado la pantalla, pasamos al siguiente nivel
        if (cambioNivel && position >= 0)
        {
            // Records the finished level and its achievements for the current world and
            // difficulty, then advances both the local and the GameManager level counters.
            cambioNivel = false;

            //Acabamos el nivel
            Singleton<GameManager>.Instance.FinishLevel(_mundo, nivelActual, Singleton<GameManager>.Instance.Difficulty);
            Singleton<GameManager>.Instance.compruebaLogros(_mundo, Singleton<GameManager>.Instance.Difficulty);
            nivelActual++;
            Singleton<GameManager>.Instance.NivelAct++;

            //PATROCINADOR -- CAMBIO DE NIVEL SIN MORIR
            if (Singleton<AdManager>.Instance.Activa)
            {
                // Counts levels cleared in a row. When the sponsor is active and the world is not
                // 8, reaching LvlSinMorir resets the count, notes the time, pauses the game
                // through timeScale 0 and shows the ad interface.
                Singleton<AdManager>.Instance.LvlActSinMorir++;
                if (Singleton<GameManager>.Instance.MundoAct != 8 && Singleton<AdManager>.Instance.LvlActSinMorir >= Singleton<AdManager>.Instance.LvlSinMorir)
                {
                    Singleton<AdManager>.Instance.LvlActSinMorir = 0;
                    Singleton<AdManager>.Instance.TiempoInicial = Time.time;
                    Time.timeScale = 0f;
                    Singleton<AdManager>.Instance.IdAdvertisment = "rewardedVideoZone";
                    adsInterface.SetActive(true);
                }
            }

            //Si quedan niveles, pasamos al siguiente
            if (nivelActual < numNiveles)
            {
                
                // For the next level in the same world, position restarts at 0 for its modules,
                // and UltimoNivel is raised to the new level's one-based number if it was lower.
                position = 0;
                if (Singleton<GameManager>.Instance.UltimoNivel < (nivelActual + 1))
                {
                    Singleton<GameManager>.Instance.UltimoNivel = nivelActual + 1;
                }


                // A diffLevel of -1 forces difficulty 0, and a result of 0 lowers any non-zero
                // difficulty to 1; any other result keeps the difficulty unchanged.
                if (Singleton<GameManager>.Instance.diffLevel(nivelActual) == -1)
                {
                    Singleton<GameManager>.Instance.Difficulty = 0;
                }
                else if (Singleton<GameManager>.Instance.diffLevel(nivelActual) == 0 && Singleton<GameManager>.Instance.Difficulty != 0)
                {
                    Singleton<GameManager>.Instance.Difficulty = 1;

                }
                cargarNivel(nivelActual);
               

            }
            else //Si no, pasamos a cargar el siguiente mundo
            {
                // _mundo is zero-based, so a value of 2 or more after the increment means world 2
                // or later was finished and the scene changes. At 8 it goes to the world menu;
                // otherwise it goes to credits with ShowBuyAd set. Only the step from the first
                // world to the second continues in this scene.
                nivelActual = 0;
                _mundo++;

                if (_mundo >= 2)
                {
                    if (_mundo == 8)
                    {
                        Singleton<GameManager>.Instance.changeToScene("mundos");
                    }
                    else
                    {
                        Singleton<GameManager>.Instance.ShowBuyAd = true;
                        Singleton<GameManager>.Instance.changeToScene("credits");
                    }
                }
                else
                {
                    // To continue into the next world, the one-based counters move on and the
                    // music switches to clip MundoAct + 3 with that world's beat interval.
                    // UltimoMundo is then raised and the first level loads under the same
                    // difficulty rule; position is reset after cargarNivel.
                    Singleton<GameManager>.Instance.MundoAct++;
                    Singleton<GameManager>.Instance.NivelAct = 1;

                    Singleton<SoundUI>.Instance.StopAllSounds();

                    //SELECCION DE MUSICA
                    Singleton<SoundUI>.Instance.ChangeMusicClip(Singleton<GameManager>.Instance.MundoAct + 3);
                    if (Singleton<GameManager>.Instance.Options.background2D)
                    {
                        beatMov.SetActive(true);
                        switch (Singleton<GameManager>.Instance.MundoAct)
                        {
                            case 1:
                                beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(3 / 10.0f);
                                beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(3 / 10.0f);
                                break;
                            case 2:
                                beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.4f);
                                beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.4f);
                                break;
                            case 3:
                                beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.3f);
                                beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.3f);
                                break;
                            case 4:
                                beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.19f);
                                beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.19f);
                                break;
                            case 5:
                                beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.25f);
                                beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.25f);
                                break;
                            case 6:
                                beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(245/1000f);
                                beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(245/1000f);
                                break;
                            case 7:
                                beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(295/1000f);
                                beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(295/1000f);
                                break;
                            case 8:
                                beatManager1.GetComponent<TheBeats>().SetTimeBetweenBeats(0.4f);
                                beatManager2.GetComponent<TheBeats>().SetTimeBetweenBeats(0.4f);
                                break;
                        }
                    }
                    Singleton<SoundUI>.Instance.PlayMusic();

                    if (Singleton<GameManager>.Instance.UltimoMundo < (_mundo + 1))
                    {
                        Singleton<GameManager>.Instance.UltimoMundo = _mundo + 1;
                    }
                    // Busqueda de nivel en el vector de niveles del juego.
                    if (Singleton<GameManager>.Instance.diffLevel(nivelActual) == -1)
                    {
                        Singleton<GameManager>.Instance.Difficulty = 0;
                    }
                    else if (Singleton<GameManager>.Instance.diffLevel(nivelActual) == 0 && Singleton<GameManager>.Instance.Difficulty != 0)
                    {
                        Singleton<GameManager>.Instance.Difficulty = 1;

                    }
                    cargarNivel(nivelActual);
                    position = 0;
                }



            }
        }

        //Iniciamos los indicadores de color
        if (!colorInicio)
        {
            // The sphere colors are applied once, on the first spawn, using colorIzq and colorDer
            // of the level loaded at that time.
            iniciarColor();
            colorInicio = true;
        }

        // Because everything runs before this single yield, StartCoroutine performs the whole
        // placement immediately.
        yield return null;
    }

    //Genera una via normal para el modo Endless
    public IEnumerator SpawnEndless()
    {

        // In endless mode, position only labels the piece with the index after the last one and is
        // not advanced afterwards.
        position = Singleton<GameManager>.Instance.ultimaPos() + 1;

        // Chooses the tier by comparing (int)(value * 100) with percent. With percent 20, a draw
        // of 0.13 gives 13 and takes tier endlessDif + 1, while 0.57 gives 57 and stays on
        // endlessDif. With percent 0, the current tier is always used.
        float result = UnityEngine.Random.value;
        int levelAct;
        int randomPiece;
        if ((int)(result * 100) >= percent)
        {
            levelAct = endlessDif;
        }
        else
        {
            levelAct = endlessDif + 1;
        }
        // Random.Range with ints excludes the upper bound, so any module of the chosen tier can be
        // picked.
        randomPiece = UnityEngine.Random.Range(0, modulosEndless[levelAct].Length);

        //Buscamos la pieza correspondiente al modulo

        pieza = instancias[modulosEndless[levelAct][randomPiece]][instancias[modulosEndless[levelAct][randomPiece]].Count - 1];
        instancias[modulosEndless[levelAct][randomPiece]].RemoveAt(instancias[modulosEndless[levelAct][randomPiece]].Count - 1);
        pieza.SetActive(true);

        //Se miran los objetos de la via (obstaculos y valla)
        numObjetos = nodoLevel[levelAct][3][randomPiece]["objetos"].Count;
        if (numObjetos > 0)
        {
            //Por cada objeto se ajusta a la posicion correspondiente
            for (int i = 0; i < numObjetos; i++)
            {
                // These are the same [row, lane, prefab] entries as in level mode, but here the
                // row indexes the 12-row endless grid.
                int altura = nodoLevel[levelAct][3][randomPiece][1][i][0].AsInt;
                int carril = nodoLevel[levelAct][3][randomPiece][1][i][1].AsInt;
                int obs = nodoLevel[levelAct][3][randomPiece][1][i][2].AsInt;

                posicionX = arrPosX[carril];
                posicionZ = arrPosZ[altura];


                //Instanciamos el objeto
                obstaculo = Instantiate(obstaculos[obs], new Vector3(posicionX, transform.position.y + 1, posicionZ), transform.rotation);
                obstaculo.transform.parent = pieza.transform;
                if (obs == 14 || obs == 15)
                {
                    obstaculo.transform.localPosition = new Vector3(0, 4, posicionZ);
                    if (obs == 14)
                    {
                        obstaculo.transform.rotation = new Quaternion(0, 180, 0, 0);
                    }
                }
                else
                {
                    obstaculo.transform.localPosition = new Vector3(posicionX, 1, posicionZ);
                }

            }
        }

        //Ponemos un indicador de posicion (para los beat)
        pieza.GetComponent<ViaColor>().position = position;

        //Colocamos el tipo de la via
        GameObject ultimo = mover.GetChild(mover.childCount - 1).gameObject;
        Renderer ultimoRenderer1 = ultimo.transform.GetChild(4).GetChild(0).gameObject.GetComponent<Renderer>();
        Renderer ultimoRenderer2 = ultimo.transform.GetChild(4).GetChild(1).gameObject.GetComponent<Renderer>();
        Renderer actRenderer1 = pieza.transform.GetChild(4).GetChild(0).gameObject.GetComponent<Renderer>();
        Renderer actRenderer2 = pieza.transform.GetChild(4).GetChild(1).gameObject.GetComponent<Renderer>();
        if (ultimo.tag == "Via5" || ultimo.tag == "Via6")
        {
            pieza.GetComponent<ViaColor>().color = 1;
            actRenderer1.material.SetColor("_EmisColor", ultimoRenderer2.material.GetColor("_EmisColor"));
            actRenderer2.material.SetColor("_EmisColor", ultimoRenderer1.material.GetColor("_EmisColor"));
        }
        else
        {
            pieza.GetComponent<ViaColor>().color = 0;
            actRenderer1.material.SetColor("_EmisColor", ultimoRenderer1.material.GetColor("_EmisColor"));
            actRenderer2.material.SetColor("_EmisColor", ultimoRenderer2.material.GetColor("_EmisColor"));
        }

        pieza.transform.parent = mover;

        //Iniciamos los indicadores de color
        if (!colorInicio)
        {
            iniciarColor();
            colorInicio = true;
        }

        // Below the last tier, each piece adds 5 to percent, so after 20 pieces percent reaches
        // 100, resets to 0 and the tier advances. On the last tier percent stays 0, so endlessDif
        // + 1 is never drawn, and every piecesToIncreaseSpeed-th piece (15) gets an extra
        // obstacles[14].
        if (endlessDif < modulosEndless.Length - 1)
        {
            percent += 5;
        }
        else
        {
            currentPiece++;
            if (currentPiece >= piecesToIncreaseSpeed)
            {
                currentPiece = 0;

                // The extra obstacle reuses posicionZ from the latest obstacle placed, which
                // belongs to an earlier piece if this one had none. Like other entries of type 14,
                // it sits centred at height 4 with the same rotation.
                obstaculo = Instantiate(obstaculos[14], new Vector3(posicionX, transform.position.y + 1, posicionZ), transform.rotation);
                obstaculo.transform.parent = pieza.transform;
                obstaculo.transform.localPosition = new Vector3(0, 4, posicionZ);
                obstaculo.transform.rotation = new Quaternion(0, 180, 0, 0);
            }
        }

        if (percent >= 100)
        {
            percent = 0;
            endlessDif++;
        }

        yield return null;
    }
    //Generar via normal en direccion decreciente
    public IEnumerator SpawnInverso()
    {
        // Places a piece in the decreasing direction: any pending level change is cleared, and the
        // index taken is the one before the last placed.
        cambioNivel = false;

        //PONEMOS LA VIA EN SU SITIO (POSICION Y TIPO)
        position = Singleton<GameManager>.Instance.ultimaPos() - 1;


        // Non-negative indexes use the level's module types, and negative ones get a static type-0
        // piece; no obstacles are attached on this path.
        if (position >= 0)
        {

            //Buscamos la pieza correspondiente al modulo
            pieza = instancias[modulos[position]][instancias[modulos[position]].Count - 1];
            instancias[modulos[position]].RemoveAt(instancias[modulos[position]].Count - 1);
            pieza.SetActive(true);


        }
        else
        {
            //Si el nivel ha acabado, cargamos una via estatica
            pieza = instancias[0][instancias[0].Count - 1];
            instancias[0].RemoveAt(instancias[0].Count - 1);
            pieza.SetActive(true);
        }

        //Ponemos un indicador de posicion (para los beat)
        pieza.GetComponent<ViaColor>().position = position;

        //Colocamos el tipo de la via
        GameObject ultimo = mover.GetChild(mover.childCount - 1).gameObject;
        Renderer ultimoRenderer1 = ultimo.transform.GetChild(4).GetChild(0).gameObject.GetComponent<Renderer>();
        Renderer ultimoRenderer2 = ultimo.transform.GetChild(4).GetChild(1).gameObject.GetComponent<Renderer>();
        Renderer actRenderer1 = pieza.transform.GetChild(4).GetChild(0).gameObject.GetComponent<Renderer>();
        Renderer actRenderer2 = pieza.transform.GetChild(4).GetChild(1).gameObject.GetComponent<Renderer>();
        // Unlike the forward spawns, the swap test here reads the tag of the new piece rather than
        // of mover's last child.
        if (pieza.tag == "Via5" || pieza.tag == "Via6")
        {
            pieza.GetComponent<ViaColor>().color = 1;
            actRenderer1.material.SetColor("_EmisColor", ultimoRenderer2.material.GetColor("_EmisColor"));
            actRenderer2.material.SetColor("_EmisColor", ultimoRenderer1.material.GetColor("_EmisColor"));
        }
        else
        {
            pieza.GetComponent<ViaColor>().color = 0;
            actRenderer1.material.SetColor("_EmisColor", ultimoRenderer1.material.GetColor("_EmisColor"));
            actRenderer2.material.SetColor("_EmisColor", ultimoRenderer2.material.GetColor("_EmisColor"));
        }

        pieza.transform.parent = mover;

        position--;

        yield return null;
    }

    //Metodo para el pause -> respawnea los obstaculos que ha destruido
    public void respawnObstaculos()
    {
        // Rebuilds obstacles on every live piece with a non-negative index, using the level-mode
        // layout of nodoLevel. Children 0–4 are the piece's own parts, so only children from index
        // 5 on are destroyed. Destroy takes effect at the end of the frame, so old and new
        // obstacles coexist until then.
        for (int i = 0; i < mover.childCount; i++)
        {
            Transform aux = mover.GetChild(i);
            //Position del prefab en la secuencia (entre -4 y el numero de vias del nivel)
            int position = aux.gameObject.GetComponent<ViaColor>().position;

            if (position >= 0)
            {

                //Se miran los objetos de la via (obstaculos y valla)
                int numObjetos = nodoLevel[position]["objetos"].Count;
                if (numObjetos > 0)
                {
                    //Eliminamos los actuales
                    if (aux.childCount > 5)
                    {
                        for (int j = aux.childCount - 1; j > 4; j--)
                        {
                            Destroy(aux.GetChild(j).gameObject);
                        }
                    }

                    //Por cada objeto se ajusta a la posicion correspondiente
                    for (int j = 0; j < numObjetos; j++)
                    {
                        int altura = nodoLevel[position][1][j][0].AsInt;
                        int carril = nodoLevel[position][1][j][1].AsInt;
                        int obs = nodoLevel[position][1][j][2].AsInt;

                        posicionX = arrPosX[carril];
                        posicionZ = arrPosZ[altura];

                        //Instanciamos el objeto
                        obstaculo = Instantiate(obstaculos[obs], new Vector3(posicionX, transform.position.y + 1, posicionZ), transform.rotation);
                        obstaculo.transform.parent = aux.transform;
                        if (obs == 14 || obs == 15)
                        {
                            obstaculo.transform.localPosition = new Vector3(0, 4, posicionZ);
                            if (obs == 14)
                            {
                                obstaculo.transform.rotation = new Quaternion(0, 180, 0, 0);
                            }
                        }
                        else
                        {
                            obstaculo.transform.localPosition = new Vector3(posicionX, 1, posicionZ);
                        }
                    }
                }
            }
        }
    }

    //Resta uno a la posicion de la via actual
    public void actPosition()
    {
        // Moves the field back by one; getPosition returns the value.
        position--;
    }
    //Generar color inicial de los indicadores
    public void iniciarColor()
    {
        // Sends the loaded level's color indexes to the left and right spheres.
        cambioIzq.CambiarColor(colorIzq);
        cambioDer.CambiarColor(colorDer);
    }
    //Generar cambio de colores
    public void CambioColor()
    {
        // Sends the fixed indexes 7 and 8 to the left and right spheres.
        cambioIzq.CambiarColor(7);
        cambioDer.CambiarColor(8);
    }
    //Metodo para conseguir la posicion de la via actual
    public int getPosition()
    {
        return position;
    }

    //Este metodo activa las esferas indicadoras. Se hace de forma separada para que de tiempo a las vias a situarse
    public void activarEsferas()
    {
        // Each sphere's track state is reset before the sphere is enabled.
        esferaIzq.GetComponent<SphereMovement>().reiniciarVias();
        esferaDer.GetComponent<SphereMovement>().reiniciarVias();
        esferaIzq.SetActive(true);
        esferaDer.SetActive(true);

    }

    //Metodo para inicalizar la via y esferas, con posiciones y colores adecuados
    private void inicializar()
    {
        // Lays four static pieces 36 units apart, at z = 0, 36, 72 and 108, labelled with
        // positions -4 to -1. The left strip is blue (81, 197, 255) and the right strip orange
        // (255, 143, 58). All four come from pool 0, which then holds three pieces.
        Color azul = new Color(81 / 255.0f, 197 / 255.0f, 1, 1);
        Color naranja = new Color(1, 143 / 255.0f, 58 / 255.0f, 1);
        for (int i = 0; i < 4; i++)
        {
            //Buscamos la pieza correspondiente al modulo
            pieza = instancias[0][instancias[0].Count - 1];
            instancias[0].RemoveAt(instancias[0].Count - 1);
            pieza.SetActive(true);
            pieza.transform.parent = mover;
            pieza.transform.position = new Vector3(0f, 1f, 36f * i);
            pieza.GetComponent<ViaColor>().color = 0;
            pieza.GetComponent<ViaColor>().position = i - 4;


            pieza.transform.GetChild(4).GetChild(0).gameObject.GetComponent<Renderer>().material.SetColor("_EmisColor", azul);
            pieza.transform.GetChild(4).GetChild(1).gameObject.GetComponent<Renderer>().material.SetColor("_EmisColor", naranja);
        }
    }
}
