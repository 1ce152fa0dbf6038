// Stand-in for the Realistic Car Controller asset (RCC_*), which can't be had here: its settings, touch buttons
// and car controller, only as far as the scripts use them. The car moves plainly, without physics.
using System;
using UnityEngine;

public class RCC_Settings
{
    public static RCC_Settings Instance = new RCC_Settings();
    public enum ControllerType { Keyboard, Mobile }
    public int toolbarSelectedIndex;
    public ControllerType controllerType;
}

// A touch button: its input is 1 while it is held, else 0.
public class RCC_UIController : MonoBehaviour
{
    public bool pressing;
    public float input => pressing ? 1 : 0;
}

public class RCC_MobileButtons : MonoBehaviour
{
    public static RCC_MobileButtons RMBInstance;
    public RCC_UIController Gas, Brake, Left, Right;
    public RCC_CarControllerV3 carControllers;
    // The control chosen in the control menu: 1 touchpad, 2 accelerometer, 0 the other choice.
    public int controller = 1;

    private void Awake()
    {
        RMBInstance = this;
    }

    // Touch buttons show on Mobile and hide on Keyboard; with the accelerometer Left and Right stay hidden.
    public void ChangeButton()
    {
        bool mobile = RCC_Settings.Instance.controllerType == RCC_Settings.ControllerType.Mobile;
        Gas.gameObject.SetActive(mobile);
        Brake.gameObject.SetActive(mobile);
        Left.gameObject.SetActive(mobile && controller != 2);
        Right.gameObject.SetActive(mobile && controller != 2);
    }

    public void ChangeController(int index)
    {
        controller = index;
        ChangeButton();
    }

    private void Update()
    {
        if (!carControllers) return;
        carControllers.gasInput = Gas.input;
        carControllers.brakeInput = Brake.input;
        carControllers.steerInput = Right.input - Left.input;
    }
}

// Gas speeds the car up to maxspeed along its forward, brake slows it, steer turns it while it moves.
public class RCC_CarControllerV3 : MonoBehaviour
{
    public float gasInput, brakeInput, steerInput, speed;
    public float maxspeed = 30, acceleration = 8, brakeForce = 20, steerSpeed = 60;

    private void Update()
    {
        speed = Math.Clamp(speed + (gasInput * acceleration - brakeInput * brakeForce) * Time.deltaTime, 0, maxspeed);
        if (speed > 0) transform.Rotate(0, steerInput * steerSpeed * Time.deltaTime, 0);
        transform.Translate(0, 0, speed * Time.deltaTime);
    }
}
