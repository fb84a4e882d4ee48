using UnityEngine;

public class PopularDungeonContainer : MonoBehaviour
{

}
