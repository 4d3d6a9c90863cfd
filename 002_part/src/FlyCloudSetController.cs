/// <summary>
/// Spawns one cloud per creation point the first time it is switched, and rebuilds or clears those
/// clouds when a save point is restored. Start finds the "createPointSet" child and makes an empty
/// "cloudSet" container under this object. Both doSwitchAction and returnSavePoint clone, at each
/// creation point, the flyCloudPre entry chosen by that point's FlyCloudColorController color.
/// isActioning records whether clouds exist, and it is the only value saved.
/// </summary>
[System.Serializable]
public class FlyCloudSetController : baseObject
{
	public UnityEngine.GameObject[] flyCloudPre;
	
	private UnityEngine.Transform createPointSet;
	
	private UnityEngine.Transform myTransform;
	
	private UnityEngine.GameObject cloudSet;
	
	public FlyCloudSetController()
	{
	}
	
	public virtual void Start()
	{
		base.isActioning = false;
		this.myTransform = this.transform;
		this.createPointSet = this.transform.Find("createPointSet");
		this.cloudSet = new UnityEngine.GameObject("cloudSet");
		this.cloudSet.transform.parent = this.myTransform;
	}
	
	public virtual void Update()
	{
	}
	
	public override void doSwitchAction(bool switchStatus)
	{
		// Once clouds exist, further switches do nothing until a save point restore clears them.
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(base.isActioning))
		{
			base.isActioning = true;
			System.Collections.IEnumerator pointEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.createPointSet);
			while (pointEnumerator.MoveNext())
			{
				UnityEngine.Transform createPoint = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(pointEnumerator.Current, typeof(UnityEngine.Transform))));
				CloudColor nowColor = ((FlyCloudColorController)createPoint.GetComponent(typeof(FlyCloudColorController))).cloudColor;
				// The color's integer value indexes flyCloudPre, so a point with color value 2
				// clones the prefab at index 2; the array needs an entry for every color in use.
				UnityEngine.GameObject cloud = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(this.flyCloudPre[((int)(nowColor))], createPoint.position, createPoint.rotation)));
				cloud.transform.parent = this.cloudSet.transform;
			}
		}
	}
	
	public override System.Collections.Hashtable createSavePoint()
	{
		System.Collections.Hashtable savePoint = new System.Collections.Hashtable();
		savePoint.Add("isActioning", base.isActioning);
		return savePoint;
	}
	
	public override void returnSavePoint(System.Collections.Hashtable savePoint)
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(savePoint["isActioning"]))
		{
			if (!Boo.Lang.Runtime.RuntimeServices.ToBool(base.isActioning))
			{
				base.isActioning = true;
				System.Collections.IEnumerator pointEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.createPointSet);
				while (pointEnumerator.MoveNext())
				{
					UnityEngine.Transform createPoint = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(pointEnumerator.Current, typeof(UnityEngine.Transform))));
					CloudColor nowColor = ((FlyCloudColorController)createPoint.GetComponent(typeof(FlyCloudColorController))).cloudColor;
					UnityEngine.GameObject cloud = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(this.flyCloudPre[((int)(nowColor))], createPoint.position, createPoint.rotation)));
					cloud.transform.parent = this.cloudSet.transform;
					// Stopping the animation keeps a restored cloud from playing whatever
					// animation its prefab starts with.
					cloud.GetComponent<UnityEngine.Animation>().Stop();
				}
			}
		}
		else
		{
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(base.isActioning))
			{
				base.isActioning = false;
				// Destroying the container removes every cloud at once; a new one is made so a
				// later switch has a parent.
				UnityEngine.Object.Destroy(this.cloudSet);
				this.cloudSet = new UnityEngine.GameObject("cloudSet");
				this.cloudSet.transform.parent = this.myTransform;
			}
		}
	}
}
