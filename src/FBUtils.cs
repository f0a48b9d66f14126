/*
 * User holds a name, an avatar and a per-level list, and converts to and from JSON. Writing to
 * JSON keeps only name and avatar, while reading from JSON also builds levels from a "levels"
 * array. Users compare by high score at the comparer's currentLevel. FBUtils only keeps a list of
 * them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using OnePF;

public class User : IComparer<User> {

	public string Name;
	public string avatarName;    

	public int currentLevel = 1;
	public List<LevelObj> levels;

	public User(string _name,string  _avatarName, List<LevelObj> _levels)
	{
		this.Name = _name;
		this.avatarName = _avatarName;
		// Copies the list, so later changes to the caller's list do not reach this user.
		this.levels = new List<LevelObj>(_levels.ToArray());
	}

	public static implicit operator JSON(User value)
	{
		// levels and currentLevel are not written, so a round trip through JSON loses them.
		return new JSON {
			["name"] = value.Name,
			["avatar"] = value.avatarName
		};
	}

	public static explicit operator User(JSON value)
	{
		return new User(value.ToString("name"),
			value.ToString("avatar"),
			new List<LevelObj>(LevelObj.Array(value.ToArray<JSON>("levels"))));
	       
	}

	public static User[] Array(JSON[] array)
	{
		List<User> list = new List<User>();
		for (int i = 0; i < array.Length; i++)
		{
			list.Add((User)array[i]);
		}
		return list.ToArray();
	}
	public override bool Equals(object obj)
	{
		if (obj == null)
			return false;
		// A non-User argument makes this cast throw InvalidCastException.
		User person = (User)obj;
		return Name == person.Name;
	}

	public int Compare(User x, User y)
	{
		// Uses this instance's currentLevel as a list index for both users; the default of 1 reads
		// the second entry and throws if a user has fewer than two levels.
		return x.levels[currentLevel].highScore.CompareTo(y.levels[currentLevel].highScore);
	}
}

public class FBUtils : MonoBehaviour {

	public List<User> users;

	void Start () {

	}

	void Update () {
	
	}
}
