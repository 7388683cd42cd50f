/*
 * Each physics step, sets the slider to the wheel's sideways slip as a fraction of the friction
 * curve's asymptote slip.
 */
using System;
using UnityEngine;

[Serializable]
public class WheelSlide : MonoBehaviour
{
 public WheelCollider whlCol;

 private UISlider bar;

 public virtual  void Start()
{
bar = (UISlider)GetComponent(typeof(UISlider));
}

 public virtual  void FixedUpdate()
{
WheelHit hit;
whlCol.GetGroundHit(out hit);
bar.value = Mathf.Abs(hit.sidewaysSlip) / whlCol.sidewaysFriction.asymptoteSlip;
}

 public virtual  void Main()
{
}
}
