/*
 * Describes one app release: platform, version number and name, download URL, force-update flag.
 */
using UnityEngine;


public class VersionBean {

	public int id;
	public string platform;
	public string appname;
	public int versionNum;
	public string versionName;
	public string downloadurl;
	public int visitorloginflag;
	public int publishStatus;
	public bool forceUpdate;
}
