/*
 * Interface for receivers that take CustomInput samples one at a time through Enqueue.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public interface IGestureDetector
{
	void Enqueue(CustomInput currentInput);
}
