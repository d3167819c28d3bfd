/*
 * Serializable set of camera settings: an optional follow target, position, rotation, field of
 * view, a boundary rectangle, a freeze flag, move and zoom input flags, and enter and leave
 * callbacks. The parameterised constructor fills everything except the boundary and the callbacks,
 * and uses a field of view of 60 when none is given.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraInfo
{
    public Transform target;
    public Vector3 position;
    public Vector3 rotation;
    public float fov;
    public Rect cameraBoundary;
    public bool isFreezed;
    public bool isMoveInput;
    public bool isZoomInput;
    public Action OnEnter;
    public Action OnLeave;
    public CameraInfo()
    {
    }
    public CameraInfo(Vector3 _position, Vector3 _rotation, float? _fov = null, Transform _target = null, bool _isFreezed = false, bool _isMoveInput = false, bool _isZoomInput = false)
    {
        this.position = _position;
        this.rotation = _rotation;
        this.target = _target;
        this.isFreezed = _isFreezed;
        this.isMoveInput = _isMoveInput;
        this.isZoomInput = _isZoomInput;
        this.fov = ((!_fov.HasValue) ? 60f : _fov.Value);
    }
}
