/*
 * Plain data for a user: id (default 0), thumbnail, nick name and register time.
 */
using UnityEngine;

public class BasicUser
{
    public int id = 0;
    public string thumbnail;
    public string nick_name;
    public string register_time;
}
