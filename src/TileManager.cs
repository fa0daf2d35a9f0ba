using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// TileManager
/// Clase que se encarga de manejar las fichas y sus estados.
/// </summary>

[System.Serializable]
public class TileData
{
	public TileType type;
	public Vector3 pos;

	public bool still;
	public bool rotable;
	public bool autoRotable;
	public bool assemble;
	public bool hasStar;
	public int toFreezeMoves;
}

[System.Serializable]
public class TileHint
{
	public Vector3 initPos;
	public MoveDir dir;
}

[System.Serializable]
public class TileInit
{
	public string name;
	public Vector3 position;
	public Quaternion rotation;
}

[System.Serializable]
public class TileUndo
{
	public List<Transform> tiles;
	public List<Vector3> positions;
}

public class TileManager : MonoBehaviour 
{
	//Lista de fichas del nivel.
	private List<TileData> tiles;

	//Lista de datos iniciales de las fichas para reiniciarlas.
	private List<TileInit> initTiles = new List<TileInit>();
	
	//Velocidad de movimiento de las fichas.
	public float tileSpeed = 0.5f;
	
	//Lista de movimientos para deshacer.
	private List<TileUndo> tilesUndo = new List<TileUndo>();
	
	//Tiles Connections
	private List<Vector3> path = new List<Vector3>();
	private List<GameObject> tileObjects = new List<GameObject>(); 
	private List<GameObject> assembleTiles = new List<GameObject>(); 
	
	//Material de las fichas.
	public Material cubeMaterial;
	
	private bool isHintObjectCreated = false;
	public static Transform nino;
	public static Transform nina;
	private float lastMoveTime;
	
	//Tile for hint
	private TileHint currentHint;
	public TileHint CurrentHint
	{
		get { return currentHint; }
		set { currentHint = value; }
	}
	
	private int currentTileToHint = 0;
	
	//Path Tiles
	public List<Vector3> Path
	{
		get { return path; }
		set { path = value; }
	}
	
	//Hand for Hint and First Tutorial
	private GameObject hand;
	
	//Variable que muestra los fuegos artificiales si el juego se resolvio.
	private bool showFireworks = false;
	
	private void Start () 
	{
		//Inicializacion de variables
		GameManager.State.IsPathComplete = false;
		GameManager.State.TheyMet = false;
		GameManager.State.IsGameOver = false;
		GameManager.State.IsPaused = false;
		GameManager.State.ShowWin = false;
		GameManager.State.TheyCanMove = false;
		GameManager.State.IsStarMode = false;
		GameManager.State.Moves = 0;

		//Obtiene la lista de fichas del nivel que se esta jugando.
		tiles = GameManager.State.Levels[GameManager.State.CurrentLevelID].Tiles;

		//Recorrido de fichas para instanciar las fichas y controlar si es Inicio o Fin
		int i = 0;
		// i counts every tile, including start and end, so tileID can skip numbers for regular
		// tiles.
		foreach (TileData _tile in tiles) 
		{
			//Si el tipo de la mesa, es uno de inicio o fin entonces la llama por el metodo "CreateStartEnd" sino "CreateTile"
			if(_tile.type.ToString().Contains("Start") || _tile.type.ToString().Contains("End"))
			{
				CreateStartEnd(_tile);
			}
			else
			{
				CreateTile(_tile, i);
			}
			i++;
		}
		
		if(GameManager.State.IsHintMode)
		{
			AudioManager.Play2D("Hint");
		}
	}

	//Guarda las posiciones y rotaciones de todas la mesas para deshacer.
	private void AddUndoTiles(List<GameObject> _tilesObj)
	{
		List<Transform> _tilesTransform = new List<Transform>();
		
		List<Vector3> _tilesVector3 = new List<Vector3>();
		
		//Obtener el transform y la posicion de cada mesa.
		foreach (GameObject _obj in _tilesObj) 
		{
			_tilesTransform.Add(_obj.transform);
			
			_tilesVector3.Add(_obj.transform.position);	
		}
		
		//Guarda los arrays de transforms y posiciones
		TileUndo _undo = new TileUndo();
		
		_undo.tiles = _tilesTransform;
		
		_undo.positions = _tilesVector3;
		
		tilesUndo.Add(_undo);
		
		//Si esta en modo Hint, debe destruir la mano y mostrarla en la nueva posicion.
		if(GameManager.State.IsHintMode)
		{
			Destroy(hand);
			
			HintTile();
		}
	}
	
	//Inicializa el Hint
	public void InitHint()
	{
		ResetTiles();
		currentTileToHint = 0;

		HintTile();	
	}
	
	//Muestra la mano y su movimiento cuando esta en Hint Mode.
	private void HintTile()
	{
		GameManager.State.IsHintMode = true;

		// Once every hint step is shown the counter wraps to 0 and hint mode ends, so the next
		// InitHint starts the sequence over.
		if (currentTileToHint >= GameManager.State.Levels[GameManager.State.CurrentLevelID].Hints.Count) 
		{
			currentTileToHint = 0;
			GameManager.State.IsHintMode = false;
			return;
		}
		
		//Asigna la ficha que se va a mostrar en hint.
		currentHint = GameManager.State.Levels[GameManager.State.CurrentLevelID].Hints[currentTileToHint];
		
		//Instancia la mano.
		hand = PoolManager.Pools["Extra"].Spawn("Hand", Vector3.zero, Quaternion.identity).gameObject;
		hand.transform.localPosition = currentHint.initPos;
		hand.transform.localPosition += new Vector3(0,0.25f,0);

		hand.transform.localRotation = Quaternion.identity;
		
		//Inicia el movimiento de la mano.
		hand.GetComponent<HandManager>().MoveHandDir(currentHint.dir);
		
		currentTileToHint++;
	}

	//Deshace la ultima accion hecha, solo si no ha terminado el path.
	public void Undo () 
	{
		if (GameManager.State.IsPathComplete)
			return;

		if (tilesUndo.Count > 0) 
		{
			AudioManager.Play2D("Undo");
			GameManager.State.Moves--;
			
			// Only the most recent snapshot is restored; positions are set directly, with no
			// tween.
			for (int i = 0; i < tilesUndo[tilesUndo.Count-1].tiles.Count; i++) 
			{
				//Cambia la posicion a la que se encuentra en el array
				tilesUndo[tilesUndo.Count-1].tiles[i].position = tilesUndo[tilesUndo.Count-1].positions[i];

				//Llama al metodo por si es TotemTile o AutoRotableTile.
				if(tilesUndo[tilesUndo.Count-1].tiles[i].GetComponent<NextTileManager>().isToFreeze || tilesUndo[tilesUndo.Count-1].tiles[i].GetComponent<NextTileManager>().autoRotable)
				{
					tilesUndo[tilesUndo.Count-1].tiles[i].GetComponent<NextTileManager>().ReceiveMove(null, true);
				}
			}

			//Asambla las fichas que sean asambladas por Assembler Tiles.
			for(int i = 0; i < assembleTiles.Count; i++)
			{
				assembleTiles[i].GetComponent<NextTileManager>().ReceiveMove(null, true);
			}
			
			tilesUndo.RemoveAt (tilesUndo.Count-1);
		}
	}
	
	//Metodo que muestra los fuegos artificiales del path y de que se encontraron.
	private IEnumerator ShowFireworks()
	{
		//Fuegos Artificiales
		yield return new WaitForSeconds(0.5f);

		//Cada ves que valla de par en par, muestra una combinacion de fuegos artificiales.
		int index = 1;
		AudioManager.Play2D("Fireworks");
		// Fireworks go on every second path point, starting at index 1 and skipping the first and
		// last points; a path of 2 or fewer points shows none, though the characters are still
		// released.
		while (index < path.Count - 1)
		{
			//Rand para que el color del fuego sea variable.
			int rand = Random.Range(1,4);
			
			string fireworks = string.Empty;

			//Asigna el prefab del color depdendiendo del random.
			switch (rand)
			{
				case 1:
					fireworks = "FX_Firework_Red";
				break;
				case 2:
					fireworks = "FX_Firework_Blue";
				break;
				case 3:
					fireworks = "FX_Firework_Green";
				break;
				default:
					fireworks = "FX_Firework_Red";
				break;
			}

			//Instancia el fuego y lo destruye luego de un segundo.
			GameObject _obj = PoolManager.Pools["FX"].Spawn(fireworks, path[index], Quaternion.identity).gameObject;
			_obj.transform.eulerAngles = new Vector3(270,0,0);
			Destroy(_obj, 1);
			index += 2;

			yield return new WaitForSeconds(0.3f);
		}
		
		//Permite mover a Nino y Nina.
		GameManager.State.TheyCanMove = true;
	}
	
	public void ResetTiles()
	{
		GameManager.State.Moves = 0;
		
		//Limpia los movimientos que hizo el usuario.
		tilesUndo.Clear();

		//Recorre los que deben ser reiniciados y le da valores del array initTiles.
		for(int i = 0; i < tileObjects.Count; i++)
		{
			tileObjects[i].name = initTiles[i].name;
			tileObjects[i].transform.localPosition = initTiles[i].position;
			tileObjects[i].transform.localRotation = initTiles[i].rotation;	

			//Si no es de los objetos estáticos entonces lo reinicia
			if(tileObjects[i].GetComponent<Animator>() != null)
			{
				tileObjects[i].GetComponent<NextTileManager>().ResetTile();
				tileObjects[i].GetComponent<Animator>().Play("Start", -1, 0f);
			}
		}
		
		//Destruye la mano.
		if (hand != null)
		{
			Destroy (hand);
		}
	}
	
	//Guarda los tileObjects en un array
	public List<GameObject> TileObjects
	{
		get{ return tileObjects; }
		set{ tileObjects = value; }
	}
	
	//Instancia la ficha de acuerdo con su posicion y tipo.
	private void CreateTile (TileData _tile, int tileID)
	{
		// Empty tiles use one of five variants, picked by appending 1 to 5 to the prefab name.
		int _rand = Random.Range(1,6);
		string tileName = GetTileName(_tile);
		if(_tile.type == TileType.Empty)
			tileName += _rand.ToString();
		
		//La instancia desde un pool.
		GameObject _obj = PoolManager.Pools["Tiles"].Spawn(tileName, Vector3.zero, Quaternion.identity).gameObject;
		tileObjects.Add (_obj);

		_obj.transform.parent = transform;
		_obj.transform.localPosition = _tile.pos;

		NextTileManager _tileObj = _obj.AddComponent<NextTileManager>(); 
		_tileObj.type = _tile.type; 
		_tileObj.autoRotable = _tile.autoRotable;
		_tileObj.assemble = _tile.assemble;
		_tileObj.toFreezeMoves = _tile.toFreezeMoves;
		
		if(_tileObj.assemble)
		{
			assembleTiles.Add(_obj);
		}
		
		if(_tile.hasStar)
		{
			//La estrella se instancia como hijo de la mesa
			GameObject _star = PoolManager.Pools["Extra"].Spawn("Star", _tile.pos + new Vector3(0,0.35f,0), Quaternion.identity).gameObject;
			_star.transform.parent = _obj.transform;
			
			GameManager.State.IsStarMode = true;
		}
		
		//si es AutoRotableTile la rotacion no habia sido inicializada asi que la hace de igual manera.
		if(_tile.toFreezeMoves > 0 || _tile.autoRotable || _tile.assemble)
		{
			if(_tile.type == TileType.Horizontal)
			{
				_obj.transform.rotation *= Quaternion.Euler(0,90,0);
				_obj.name = "HorizontalTile";
			}
			else if(_tile.type == TileType.DownLeft)
			{
				_obj.transform.rotation *= Quaternion.Euler(0,-90,0);
				_obj.name = "DownLeftTile";
			}
			else if(_tile.type == TileType.UpRight)
			{
				_obj.transform.rotation *= Quaternion.Euler(0,90,0);
				_obj.name = "UpRightTile";
			}
			else if(_tile.type == TileType.DownRight)
			{
				_obj.transform.rotation *= Quaternion.Euler(0,180,0);
				_obj.name = "DownRightTile";
			}
			else if(_tile.type == TileType.Vertical)
			{
				_obj.name = "VerticalTile";
			}
			else if(_tile.type == TileType.UpLeft)
			{
				_obj.name = "UpLeftTile";
			}
		}

		//Inicializa una lista con las mesas que se van a reiniciar.
		TileInit _init = new TileInit();
		_init.name = _obj.name;
		_init.position = _obj.transform.localPosition;
		_init.rotation = _obj.transform.localRotation;
		
		initTiles.Add(_init);
	
	}
	
	//Obtiene el nombre de la ficha de acuerdo con su tipo y si es Horizontal o Vertical.
	private string GetTileName(TileData _tile)
	{
		//Empty
		if (_tile.type == TileType.Empty) 
		{
			//Si es estatica asigna el prefab estatico.
			return _tile.still ? ("EmptyStillTile") : ("EmptyTile");
		}
		
		//Horizontal
		if (_tile.type == TileType.Horizontal) 
		{
			//Si es estatico asigna el prefab estatico, sino el normal.
			if (_tile.still) return "HorizontalStillTile";
			if(_tile.rotable) return "HorVertRotableTile";
			if(_tile.autoRotable) return "HorVertAutoRotableTile";
			if(_tile.assemble) return "HorVertAssembleTile";
			if(_tile.toFreezeMoves > 0) return "HorVertFreezeTile";
			return "HorizontalTile";
		}
		
		//Vertical
		if (_tile.type == TileType.Vertical) 
		{
			//Si es estatico asigna el prefab estatico, sino el normal.
			if (_tile.still) return "VerticalStillTile";
			if(_tile.rotable) return "HorVertRotableTile";
			if(_tile.autoRotable) return "HorVertAutoRotableTile";
			if(_tile.assemble) return "HorVertAssembleTile";
			if(_tile.toFreezeMoves > 0) return "HorVertFreezeTile";
			return "VerticalTile";
		}
		
		//UpLeft
		if (_tile.type == TileType.UpLeft) 
		{
			//Si es estatico asigna el prefab estatico, sino el normal.
			if (_tile.still) return "UpLeftStillTile";
			if(_tile.rotable) return "ConoRotableTile";
			if(_tile.autoRotable) return "ConoAutoRotableTile";
			if(_tile.assemble) return "ConoAssembleTile";
			if(_tile.toFreezeMoves > 0) return "ConoFreezeTile";
			return "UpLeftTile";
		}
		
		//UpRight
		if (_tile.type == TileType.UpRight) 
		{
			//Si es estatico asigna el prefab estatico, sino el normal.
			if (_tile.still) return "UpRightStillTile";
			if(_tile.rotable) return "ConoRotableTile";
			if(_tile.autoRotable) return "ConoAutoRotableTile";
			if(_tile.assemble) return "ConoAssembleTile";
			if(_tile.toFreezeMoves > 0) return "ConoFreezeTile";
			return "UpRightTile";
		}
		
		//DownLeft
		if (_tile.type == TileType.DownLeft) 
		{
			//Si es estatico asigna el prefab estatico, sino el normal.
			if (_tile.still) return "DownLeftStillTile";
			if(_tile.rotable) return "ConoRotableTile";
			if(_tile.autoRotable) return "ConoAutoRotableTile";
			if(_tile.assemble) return "ConoAssembleTile";
			if(_tile.toFreezeMoves > 0) return "ConoFreezeTile";
			return "DownLeftTile";
		}
		
		//DownRight
		if (_tile.type == TileType.DownRight) 
		{
			//Si es estatico asigna el prefab estatico, sino el normal.
			if (_tile.still) return "DownRightStillTile";
			if(_tile.rotable) return "ConoRotableTile";
			if(_tile.autoRotable) return "ConoAutoRotableTile";
			if(_tile.assemble) return "ConoAssembleTile";
			if(_tile.toFreezeMoves > 0) return "ConoFreezeTile";
			return "DownRightTile";
		}

		//Start Left o End Left comparten prefab.
		if (_tile.type == TileType.StartLeft || _tile.type == TileType.EndLeft) 
		{
			return "StartEndLeftTile";
		}
		
		//Start Right o End Right comparten prefab.
		if (_tile.type == TileType.StartRight || _tile.type == TileType.EndRight) 
		{
			return "StartEndRightTile";
		}
		
		//Start Up o End Up comparten prefab.
		if (_tile.type == TileType.StartUp || _tile.type == TileType.EndUp) 
		{
			return "StartEndUpTile";
		}
		
		//Start Down o End Down comparten prefab.
		if (_tile.type == TileType.StartDown || _tile.type == TileType.EndDown) 
		{
			return "StartEndDownTile";
		}

		//En caso de error, mesa default.
		return "EmptyTile";
	}

	//Instancia el Start o End
	private void CreateStartEnd (TileData _tile)
	{
		//Obtiene el nombre de la ficha.
		string tileName = GetTileName(_tile);

		//La instancia desde un pool.
		GameObject _obj = PoolManager.Pools["Tiles"].Spawn(tileName, Vector3.zero, Quaternion.identity).gameObject;
		
		NextTileManager _tileObj = _obj.AddComponent<NextTileManager>();
		_tileObj.type = _tile.type; 
		_obj.transform.parent = transform;
		_obj.transform.localPosition = _tile.pos;
		
		//Va asignando el nombre segun su tipo.
		switch (_tile.type) {
		case TileType.StartUp:
			_obj.name = "StartUp";
				InstantiateCharacter(true, _obj.transform.position, Vector3.up);
			break;
		case TileType.StartDown:
			_obj.name = "StartDown";
				InstantiateCharacter(true, _obj.transform.position, Vector3.down);
			break;
		case TileType.StartLeft:
			_obj.name = "StartLeft";
				InstantiateCharacter(true, _obj.transform.position, Vector3.left);
			break;
		case TileType.StartRight:
			_obj.name = "StartRight";
				InstantiateCharacter(true, _obj.transform.position, Vector3.right);
			break;
		case TileType.EndUp:
			_obj.name = "EndUp";
				InstantiateCharacter(false, _obj.transform.position, Vector3.up);
			break;
		case TileType.EndDown:
			_obj.name = "EndDown";
				InstantiateCharacter(false, _obj.transform.position, Vector3.down);
			break;
		case TileType.EndLeft:
			_obj.name = "EndLeft";
				InstantiateCharacter(false, _obj.transform.position, Vector3.left);
			break;
		case TileType.EndRight:
			_obj.name = "EndRight";
				InstantiateCharacter(false, _obj.transform.position, Vector3.right);
			break;
		}
	}
	
	//Instancia a Nino o a Nina de acuerdo a un bool
	private void InstantiateCharacter(bool flag, Vector3 pos, Vector3 dir)
	{
		//La variable que guarda el objeto instanciado
		GameObject _obj = null;
		//Si es true instacia a Nino sino a Nina
		if(flag)
		{
			_obj = PoolManager.Pools["Characters"].Spawn("Nino", pos, Quaternion.identity).gameObject;
			nino = _obj.transform;
		}
		else
		{
			_obj = PoolManager.Pools["Characters"].Spawn("Nina", pos, Quaternion.identity).gameObject;
			nina = _obj.transform;
		}
		
		//Hace al personaje hijo del TileManager para que herede sus comportamientos
		_obj.transform.parent = transform;

		//Asigna a la rotacion inicial del personaje de acuerdo a su direccion
		if(dir == Vector3.down)
			_obj.transform.localRotation = Quaternion.Euler(0,180,0);
		else if(dir == Vector3.up)
			_obj.transform.localRotation = Quaternion.Euler(0,0,0);
		else if(dir == Vector3.left)
			_obj.transform.localRotation = Quaternion.Euler(0,270,0);
		else if(dir == Vector3.right)
			_obj.transform.localRotation = Quaternion.Euler(0,90,0);
	}
	
	//No puede mover las mesas estaticas o estaticas temporales
	private bool TileCanMove(GameObject _tile)
	{
		// The name test relies on the prefab names chosen in GetTileName; renaming a still prefab
		// without "Still" would make it movable.
		if (_tile.name.Contains("Still")) return false;
		//No puede mover mesas TotemTile si es 0, o menos de 0.
		if(_tile.GetComponent<NextTileManager>().isToFreeze && _tile.GetComponent<NextTileManager>().toFreezeMoves <= 0)
			return false;
		//No puede moverse si es assemble y los movimientos necesarios para asamblarse no se han completado
		if(_tile.GetComponent<NextTileManager>().assemble && _tile.GetComponent<NextTileManager>().movesToAssemble < 2)
			return false;
		
		return true;
	}
	
	//Funcion que mueve la mesa depdependiendo de la direccion del Swipe
	public void Move(Transform _tile, MoveDir dir)
	{
		//Si ya ganó no se puede mover
		if (GameManager.State.IsGameOver) 
			return;
		
		//Si es hintMode no puede mover si no selecciona la ficha correcta
		if(GameManager.State.IsHintMode)
		{
			// In hint mode only the hinted tile, swiped in the hinted direction, is accepted;
			// anything else is ignored.
			if(currentHint.initPos != _tile.localPosition || dir != currentHint.dir)
			{
				return;
			}
		}
		
		//Si no ha terminado el movimiento anterior no le permite mover
		if (lastMoveTime >= 0) 
		{
			return;
		}

		//Le suma 0.1 a la velocidad par que no se repita el sonido de movimiento de las mesas
		lastMoveTime = tileSpeed + 0.1f;

		//Index para el recorrido de tiles
		int index = 1;

		//index Busqueda
		int _plusIndex = 0;
		int _minusIndex = 0;
		
		//Lista de mesas que se tendrán en cuenta para mover
		List<GameObject> _tilesToMove = new List<GameObject>();
		
		switch (dir) {
		case MoveDir.Left:
			
			//Busca en Left
			_minusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x) - index && Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z));
			
			if(_minusIndex != -1)
			{
				if(TileCanMove(tileObjects[_minusIndex]))
				{
					_tilesToMove.Add (tileObjects[_minusIndex]);
					_tilesToMove.Add (_tile.gameObject);

					index ++;
				}else
				{
					break;
				}
				// Tiles found further left are inserted at the front so the list stays ordered
				// from left to right, which the wrap step below relies on.
				while(true)
				{
					//Busca en Left
					_minusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x) - index && Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z));
					
					if(_minusIndex != -1)
					{
						if(TileCanMove(tileObjects[_minusIndex]))
						{
							_tilesToMove.Insert (0, tileObjects[_minusIndex]);
							
							index ++;
						}else
						{
							break;
						}
					}else
						break;
				}
				
				index = 1;
				
				// Scanning to the right also starts from the swiped tile, so index is reset to 1
				// before this loop.
				while(true)
				{
					_plusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x) + index && Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z));
					
					//Busca en Right
					if(_plusIndex != -1)
					{
						if(TileCanMove(tileObjects[_plusIndex]))
						{
							_tilesToMove.Add (tileObjects[_plusIndex]);
							
							index ++;
						}else
						{
							break;
						}
					}else
						break;
				}
				
				//Adiciona a la lista undo los tiles que se van a mover
				AddUndoTiles(_tilesToMove);

				// The leftmost tile wraps to the rightmost slot while the others shift one unit
				// left, so a run of tiles at x = 0..3 ends with the first tile at x = 3 and the
				// rest at 0..2.
				StartCoroutine(TransformTo(_tilesToMove[0], new Vector3(_tilesToMove[_tilesToMove.Count - 1].transform.localPosition.x, 0, _tilesToMove[0].transform.localPosition.z)));

				//Mueve el resto de tiles
				for (int i = 1; i < _tilesToMove.Count; i++) 
				{
					Hashtable _table = new Hashtable();
					_table["position"] = _tilesToMove[i].transform.localPosition - Vector3.right;
					_table["time"] = tileSpeed;
					_table["islocal"] = true;
					iTween.MoveTo(_tilesToMove[i], _table);
					
					//Actualiza si es tipo Tótem o AutoRotable
					if(_tilesToMove[i].GetComponent<NextTileManager>().isToFreeze || _tilesToMove[i].GetComponent<NextTileManager>().autoRotable)
					{
						_tilesToMove[i].GetComponent<NextTileManager>().ReceiveMove(null);
					}
				}	
			}
			break;
		case MoveDir.Right:
			
			//Busca en Right
			_plusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x) + index && Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z));
			
			if(_plusIndex != -1)
			{
				if(TileCanMove(tileObjects[_plusIndex]))
				{
					_tilesToMove.Add (_tile.gameObject);
					_tilesToMove.Add (tileObjects[_plusIndex]);
					
					index ++;
				}else
					break;

				while(true)
				{
					//Busca en Right
					_plusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x) + index && Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z));
					
					if(_plusIndex != -1)
					{
						if(TileCanMove(tileObjects[_plusIndex]))
						{
							_tilesToMove.Add (tileObjects[_plusIndex]);
							
							index ++;
						}else
						{
							break;
						}
					}else
						break;
				}
				
				index = 1;
				
				while(true)
				{
					_minusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x) - index && Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z));
					
					//Busca en Left
					if(_minusIndex != -1)
					{
						if(TileCanMove(tileObjects[_minusIndex]))
						{
							_tilesToMove.Insert (0, tileObjects[_minusIndex]);
							
							index ++;
						}else
						{
							break;
						}
					}else
						break;
				}

				//Adiciona a la lista undo los tiles que se van a mover
				AddUndoTiles(_tilesToMove);

				// For Right and Up the last tile in the ordered run wraps back to the first slot,
				// and every other tile moves one step toward the end of the list.
				StartCoroutine(TransformTo(_tilesToMove[_tilesToMove.Count - 1], new Vector3(_tilesToMove[0].transform.localPosition.x, 0, _tilesToMove[0].transform.localPosition.z)));

				//Mueve el resto de tiles
				for (int i = 0; i < _tilesToMove.Count - 1; i++) 
				{
					Hashtable _table = new Hashtable();
					_table["position"] = _tilesToMove[i].transform.localPosition + Vector3.right;
					_table["time"] = tileSpeed;
					_table["islocal"] = true;
					iTween.MoveTo(_tilesToMove[i], _table);
					
					//Actualiza si es tipo Tótem o AutoRotable
					if(_tilesToMove[i].GetComponent<NextTileManager>().isToFreeze || _tilesToMove[i].GetComponent<NextTileManager>().autoRotable)
				 	{
						_tilesToMove[i].GetComponent<NextTileManager>().ReceiveMove(null);
					}
				}	
			}
			break;
		case MoveDir.Up:
			//Busca en Up
			_plusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z) + index && Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x));
			
			if(_plusIndex != -1)
			{
				if(TileCanMove(tileObjects[_plusIndex]))
				{
					_tilesToMove.Add (_tile.gameObject);
					_tilesToMove.Add (tileObjects[_plusIndex]);
					
					index ++;
				}else
					break;

				while(true)
				{
					//Busca en Up
					_plusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z) + index && Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x));

					if(_plusIndex != - 1)
					{
						if(TileCanMove(tileObjects[_plusIndex]))
						{
							_tilesToMove.Add (tileObjects[_plusIndex]);
							
							index ++;
						}else
						{
							break;
						}
					}else
						break;
				}
				
				index = 1;
				
				while(true)
				{
					_minusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z) - index && Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x));
					
					//Busca en Down
					if(_minusIndex != -1)
					{
						if(TileCanMove(tileObjects[_minusIndex]))
						{
							_tilesToMove.Insert (0, tileObjects[_minusIndex]);

							index ++;
						}else
						{
							break;
						}
					}else
						break;
				}
				
				//Adiciona a la lista undo los tiles que se van a mover
				AddUndoTiles(_tilesToMove);

				StartCoroutine(TransformTo(_tilesToMove[_tilesToMove.Count - 1], new Vector3(_tilesToMove[0].transform.localPosition.x, 0, _tilesToMove[0].transform.localPosition.z)));

				//Mueve el resto de tiles
				for (int i = 0; i < _tilesToMove.Count - 1; i++) 
				{
					Hashtable _table = new Hashtable();
					_table["position"] = _tilesToMove[i].transform.localPosition + Vector3.forward;
					_table["time"] = tileSpeed;
					_table["islocal"] = true;
					iTween.MoveTo(_tilesToMove[i], _table);
					
					//Actualiza si es tipo Tótem o AutoRotable
					if(_tilesToMove[i].GetComponent<NextTileManager>().isToFreeze || _tilesToMove[i].GetComponent<NextTileManager>().autoRotable)
					{
						_tilesToMove[i].GetComponent<NextTileManager>().ReceiveMove(null);
					}
				}	
			}
			break;
		case MoveDir.Down:
			//Busca en Down
			_minusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z) - index && Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x));
			
			if(_minusIndex != -1)
			{
				if(TileCanMove(tileObjects[_minusIndex]))
				{
					_tilesToMove.Add (tileObjects[_minusIndex]);
					_tilesToMove.Add (_tile.gameObject);

					index ++;
				}else
					break;
				
				while(true)
				{
					//Busca en Down
					_minusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z) - index && Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x));
					
					if(_minusIndex != -1)
					{
						if(TileCanMove(tileObjects[_minusIndex]))
						{
							_tilesToMove.Insert (0, tileObjects[_minusIndex]);
							
							index ++;
						}else
						{
							break;
						}
					}else
						break;
				}
				
				index = 1;
				
				while(true)
				{
					//Busca en Up
					_plusIndex = tileObjects.FindIndex(go => Mathf.FloorToInt(go.transform.localPosition.z) == Mathf.FloorToInt(_tile.localPosition.z) + index && Mathf.FloorToInt(go.transform.localPosition.x) == Mathf.FloorToInt(_tile.localPosition.x));
					
					if(_plusIndex != -1)
					{
						if(TileCanMove(tileObjects[_plusIndex]))
						{
							_tilesToMove.Add (tileObjects[_plusIndex]);
							
							index ++;
						}else
						{
							break;
						}
					}else
						break;
				}
				
				//Adiciona a la lista undo los tiles que se van a mover
				AddUndoTiles(_tilesToMove);

				// For Down the first tile takes the z of the last tile and keeps its own x; the
				// rest step one unit back along z.
				StartCoroutine(TransformTo(_tilesToMove[0], new Vector3(_tilesToMove[0].transform.localPosition.x, 0, _tilesToMove[_tilesToMove.Count - 1].transform.localPosition.z)));
				
				//Mueve el resto de tiles
				for (int i = 1; i < _tilesToMove.Count; i++) 
				{
					Hashtable _table = new Hashtable();
					_table["position"] = _tilesToMove[i].transform.localPosition - Vector3.forward;
					_table["time"] = tileSpeed;
					_table["islocal"] = true;
					iTween.MoveTo(_tilesToMove[i], _table);
					
					//Actualiza si es tipo Tótem o AutoRotable
					if(_tilesToMove[i].GetComponent<NextTileManager>().isToFreeze || _tilesToMove[i].GetComponent<NextTileManager>().autoRotable)
					{
						_tilesToMove[i].GetComponent<NextTileManager>().ReceiveMove(null);
					}
				}			
			}			
			break;
		}
	}
	
	//Corrutina que mueve el tile
	private IEnumerator TransformTo(GameObject _tile, Vector3 position)
	{
		//Si se mueve, reproduce el sonido de movimiento.
		AudioManager.Play2D("TileSlide");
		
		//Envía el mensaje de movimiento a todas las mesas.
		transform.BroadcastMessage("ReceiveMove", _tile.transform);

		//Aumenta los moves.
		GameManager.State.Moves++;

		//Efecto de movimiento
		iTween.ScaleTo(_tile, Vector3.one * 0.5f, tileSpeed * 0.5f);
		
		yield return new WaitForSeconds(tileSpeed * 0.4f);
		
		//Cambia de posicion
		_tile.transform.localPosition = position;
		
		iTween.ScaleTo(_tile, Vector3.one, tileSpeed * 0.5f);
		
		yield return new WaitForSeconds(tileSpeed);

		if (GameManager.State.IsGameOver) {
			yield return null;
		}
		
	}
	
	private void Update () 
	{
		//Si termino el juego, no debe continuar.
		if (GameManager.State.IsGameOver) 
		{
			return;
		}

		//Control de movimiento para no repetir sonido ni funcionalidad.
		lastMoveTime -= Time.deltaTime;

		//Instancia los fuegos al terminar.
		if (GameManager.State.IsPathComplete && !showFireworks) 
		{
			StartCoroutine("ShowFireworks");
			showFireworks = true;
		}
	}
}
