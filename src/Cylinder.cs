/*
 * Builds a reel of figure slots round the X axis, one per entry in the configured index list, and
 * turns it by whole positions. Initialize must run before anything else, and Update does nothing
 * until it has. Rotate sets a target relative to Position. Update then moves Position a quarter
 * step per frame until it is close to that target. StopMoving then wraps Position into range and
 * rounds it, and Stopped is raised. GetFigure reads the figure under the current position.
 * SimulateRotation predicts the figure after a turn without moving the reel.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

public class Cylinder : MonoBehaviour
{
    public delegate void StoppedHandler(Cylinder cylinder);
    public event StoppedHandler Stopped;

public float Position { get; private set; }
    public bool Moving { get; private set; }

    private float figureArc;

    private float targetPosition;

    private int[] indices;
    private Sprite[] textures;
    private GameObject figureSlot;
    private bool initialized;

    public void Initialize(CylinderConfiguration cc, MachineConfiguration mc)
    {
        figureSlot = mc.figureSlot;
        indices = cc.indices;
        textures = mc.figureTextures;
        // Radians per slot; with 8 indices this is about 0.785, or 45 degrees.
        figureArc = Mathf.PI * 2 / indices.Length;

        float offset = (figureSlot.transform.localScale.z / figureArc)*9.5f;

        for (int i = 0; i < indices.Length; i++)
        {
            GameObject newFigure = Instantiate(figureSlot);
            newFigure.transform.SetParent(transform);
            newFigure.transform.localPosition = new Vector3(0, 0, 0);
            newFigure.transform.localRotation = Quaternion.identity;
            // Each slot is turned by i arcs and then pushed outward along its own turned up axis,
            // which places it on the rim.
            newFigure.transform.Rotate(Mathf.Rad2Deg*(i * figureArc), 0, 0, Space.Self);
            newFigure.transform.Translate(0, offset, 0, Space.Self);
            newFigure.GetComponent<Renderer>().material.mainTexture = textures[indices[i]].texture;
        }

        // The integer overload of Range excludes the maximum, so the reel starts on a whole
        // position from 0 to length minus 1.
        Position = Random.Range(0, indices.Length);
        targetPosition = Position;
        UpdateRotation();
        Moving = false;

        initialized = true;
    }

    public int GetFigure()
    {
        if (Moving) return -1;
        return indices[(int) Position];
    }

    // Update is called once per frame
    void Update()
    {
        if (!initialized) return;
        if (Moving)
        {
            // From 0 to a target of 3, twelve frames of 0.25 steps are needed before this branch
            // runs.
            if (Mathf.Abs(targetPosition - Position) < 0.1f)
            {
                // Subscribers run after StopMoving, so they see the settled figure and may turn
                // the reel again.
                StopMoving();
                if (Stopped != null) Stopped(this);
            }
            else
            {
                if (targetPosition < Position)
                {
                    Position -= 0.25f;
                }
                else if (targetPosition > Position)
                {
                    Position += 0.25f;
                }
                UpdateRotation();
            }
        }
    }

    void UpdateRotation()
    {
        transform.localRotation = Quaternion.identity;
        transform.Rotate(-Mathf.Rad2Deg * (figureArc * Position), 0, 0, Space.Self);
    }

    private void StopMoving()
    {
        // With 8 slots, Position 6 and a turn of 5, the target is 11, which wraps to 3.
        Position = targetPosition;

        while (Position < 0)
        {
            Position += indices.Length;
        }

        while (Position >= indices.Length)
        {
            Position -= indices.Length;
        }

        Position = Mathf.Round(Position);

        Moving = false;
        UpdateRotation();
    }

    public void Rotate(float positions)
    {
        if (positions == 0) return;
        // A turn requested while the reel is already moving is dropped.
        if (!Moving)
        {
            Moving = true;
            targetPosition = Position + positions;
        }
    }

    public int SimulateRotation(int rotation)
    {
        // The cast truncates Position, so the prediction assumes the reel is at rest on a whole
        // position.
        int newTargetPosition = (int)Position + rotation;

        while (newTargetPosition < 0)
        {
            newTargetPosition += indices.Length;
        }

        while (newTargetPosition >= indices.Length)
        {
            newTargetPosition -= indices.Length;
        }

        return indices[newTargetPosition];
    }

}
