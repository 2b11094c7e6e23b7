/*
 * User record with id, credentials, phone, timestamps and profile fields; the fields typed object
 * can take values of any type.
 */
using UnityEngine;

public class RegistBean{

	public int id;
	public string username;
	public string password;
	public object aliasname;
	public string telphone;
	public object personsign;
	public object usersex;
	public object userage;
	public object userarea;
	public object avatar;
	public int userstatus;
	public object createuserid;
	public object modifyuserid;
	public string createdatetime;
	public string modifydatetime;

}
