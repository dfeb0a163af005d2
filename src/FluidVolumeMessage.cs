/*
 * Pairs a fluid volume with a collider so both can be passed as one value.
 */
using UnityEngine;

public struct FluidVolumeMessage {
	public FluidVolume fluidVolume;
	public Collider collider;
	
	public FluidVolumeMessage(FluidVolume fluidVolume, Collider collider) {
		this.fluidVolume = fluidVolume;
		this.collider = collider;
	}
}
