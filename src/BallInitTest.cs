/*
 * Spawns an active copy of the ball prefab on every space key press.
 */
using UnityEngine;

public class BallInitTest : MonoBehaviour
{
  public GameObject ball;
  void Update()
  {

    if (Input.GetKeyDown("space"))
      Instantiate(ball).SetActive(true);
  }
}
