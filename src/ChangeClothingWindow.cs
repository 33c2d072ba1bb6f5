/*
 * Window with empty lifecycle methods and empty handlers for the back, random and OK buttons.
 */
using UnityEngine;

public class ChangeClothingWindow : IWindow
{
    private void Start()
    {

    }

    private void Update()
    {

    }

    public void OnClickBack(GameObject control)
    {
    }

    public void OnClickRandom(GameObject control)
    {
    }

    public void OnClickOk(GameObject control)
    {
    }
}
