/*
 * An empty MonoBehaviour whose constructor, Start and Update do nothing.
 */
using UnityEngine;

public class FarmOptionManager : MonoBehaviour
{
    public FarmOptionManager()
    {

    }
    private void Start()
    {
    }

    private void Update()
    {

    }

}
