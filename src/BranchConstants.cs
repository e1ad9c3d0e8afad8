/*
 * Shared constants for the main branch's number, its name and the first node index.
 */
using UnityEngine;


public class BranchConstants
{
	public const int MAIN_BRANCH = 1;
	public const string MAIN = "main";
	public const int NODE_INDEX_OFFSET = 1;
}
