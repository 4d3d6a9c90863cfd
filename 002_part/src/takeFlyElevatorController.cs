/// <summary>
/// Elevator that behaves like elevatorController but switches particle emitters to show the travel
/// direction. Its findTargetPosition override repeats the base direction logic, then turns on the
/// left and right emitters for x-axis legs, the forward and back emitters for z-axis legs, and
/// turns all four off when the current entry is a spot. Up and down legs leave the emitters as they
/// were.
/// </summary>
[System.Serializable]
public class takeFlyElevatorController : elevatorController
{
	public UnityEngine.ParticleEmitter leftParticle;
	
	public UnityEngine.ParticleEmitter rightParticle;
	
	public UnityEngine.ParticleEmitter forwardParticle;
	
	public UnityEngine.ParticleEmitter backParticle;
	
	public takeFlyElevatorController()
	{
	}
	
	/// <summary>
	/// Also runs during Start, because setSpotPositionList simulates every ride through this
	/// override; each simulated ride ends on a spot entry, so emitters lit by the simulation are
	/// switched off again.
	/// </summary>
	public override UnityEngine.Vector3 findTargetPosition(UnityEngine.Vector3 position)
	{
		ElevatorDirectData direct = base.getDirect(position);
		UnityEngine.Vector3 targetPosition = position;
		if (direct != null)
		{
			if (direct.directType != ElevatorDirect.pass)
			{
				this.saveDirect = direct;
			}
		}
		if (this.saveDirect.directType == ElevatorDirect.up)
		{
			targetPosition.y = targetPosition.y + 0.8f;
			this.moveStep = new UnityEngine.Vector3(0, this.elevatorSpeed, 0);
		}
		else
		{
			if (this.saveDirect.directType == ElevatorDirect.down)
			{
				targetPosition.y = targetPosition.y - 0.8f;
				this.moveStep = new UnityEngine.Vector3(0, -this.elevatorSpeed, 0);
			}
			else
			{
				if (this.saveDirect.directType == ElevatorDirect.forword)
				{
					targetPosition.x = targetPosition.x + 0.8f;
					this.moveStep = new UnityEngine.Vector3(this.elevatorSpeed, 0, 0);
					this.leftParticle.emit = true;
					this.rightParticle.emit = true;
				}
				else
				{
					if (this.saveDirect.directType == ElevatorDirect.back)
					{
						targetPosition.x = targetPosition.x - 0.8f;
						this.moveStep = new UnityEngine.Vector3(-this.elevatorSpeed, 0, 0);
						this.leftParticle.emit = true;
						this.rightParticle.emit = true;
					}
					else
					{
						if (this.saveDirect.directType == ElevatorDirect.left)
						{
							targetPosition.z = targetPosition.z + 0.8f;
							this.moveStep = new UnityEngine.Vector3(0, 0, this.elevatorSpeed);
							this.forwardParticle.emit = true;
							this.backParticle.emit = true;
						}
						else
						{
							if (this.saveDirect.directType == ElevatorDirect.right)
							{
								targetPosition.z = targetPosition.z - 0.8f;
								this.moveStep = new UnityEngine.Vector3(0, 0, -this.elevatorSpeed);
								this.forwardParticle.emit = true;
								this.backParticle.emit = true;
							}
							else
							{
								// Only the spot case clears emitters, so an x-axis leg followed by
								// a z-axis leg leaves all four emitting until a spot is reached.
								if (this.saveDirect.directType == ElevatorDirect.spot)
								{
									this.forwardParticle.emit = false;
									this.backParticle.emit = false;
									this.leftParticle.emit = false;
									this.rightParticle.emit = false;
								}
							}
						}
					}
				}
			}
		}
		return targetPosition;
	}
}
