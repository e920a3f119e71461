// Stand-in for the graphing kit (WMG_*): a graph's axes and series hold the values the dyno gives them;
// nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class WMG_List<T> : List<T>
{
}

public class WMG_Axis
{
	public WMG_List<string> axisLabels = new WMG_List<string>();
	public int AxisNumTicks;
	public float AxisMaxValue;
}

public class WMG_Axis_Graph : MonoBehaviour
{
	public WMG_Axis xAxis = new WMG_Axis();
	public WMG_Axis yAxis = new WMG_Axis();
}

public class WMG_Series : MonoBehaviour
{
	public WMG_List<Vector2> pointValues = new WMG_List<Vector2>();
}
