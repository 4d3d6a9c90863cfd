/*
 * An Elevator whose particle emitters are turned on each move frame and off when the path ends.
 */
using UnityEngine;

public class TakeFlyElevator : Elevator {
	public ParticleEmitter[] particles;

	protected override void doMove() {
		base.doMove();
		foreach (ParticleEmitter particle in particles) {
			particle.emit = true;
		}
	}

	protected override void doMoveEnd() {
		base.doMoveEnd();
		foreach (ParticleEmitter particle in particles) {
			particle.emit = false;
		}
	}
}
