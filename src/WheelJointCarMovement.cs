/*
 * Drives a car of the Drive scene through the wheel joints on its body: driving forward runs their
 * motors, the brakes hold the wheels still (a motor at speed 0), and letting either go frees them.
 * A wheel joint's motor turns counter-clockwise at a positive speed, so forward is a negative one.
 */
using UnityEngine;

public class WheelJointCarMovement : MonoBehaviour
{
    public float speed = 1000f;
    public float torque = 10000f;

    WheelJoint2D[] wheels;

    void Awake()
    {
        wheels = GetComponents<WheelJoint2D>();
    }

    public void ForwardMoveSet(bool move)
    {
        SetMotors(move, -speed);
    }

    public void Brakes(bool brakes)
    {
        SetMotors(brakes, 0);
    }

    void SetMotors(bool use, float motorSpeed)
    {
        foreach (var wheel in wheels)
        {
            wheel.motor = new JointMotor2D { motorSpeed = motorSpeed, maxMotorTorque = torque };
            wheel.useMotor = use;
        }
    }
}
