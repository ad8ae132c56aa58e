using UnityEngine;

public class TestPrompt : MonoBehaviour
{
	public bool testPrompt = false;
	
	void Update()
	{
		if(testPrompt)
		{
			// GetKeyUp is true only on the frame the key is released, so holding a key assigns the
			// prompt once.
			if(Input.GetKeyUp(KeyCode.T))
			{
				// The label, behaviour and method-name arrays line up by index. For example, "OK2"
				// pairs with this and "Test2", so the arrays must have the same length.
				MA.CurPrompt = new APrompt(PromptStyle.CancelAndMethods,"NBNVN BDAFLKSDNS DVS<DMV","sdsfbxcvbxcxcvzvcxzvzxvxzvxzvczxcvxv",
				                           new string[]{"OK","OK2"},new MonoBehaviour[]{this,this},new string[]{"Test","Test2"});
			}
			if(Input.GetKeyUp(KeyCode.Y))
			{
				MA.CurPrompt = new APrompt(PromptStyle.CancelAndMethods,"JHJHB JNKJS NCLKSNCL KSM CLKHGYS CGHJS",string.Empty,
				                           new string[]{"OK3"},new MonoBehaviour[]{this},new string[]{"Test"});
			}
			if(Input.GetKeyUp(KeyCode.U))
			{
				MA.CurPrompt = new APrompt(PromptStyle.CancelAndMethods,"NBNVN\nBDAFLKSDNS DVSD MV","sdsfbxcvbxcxcvzvcxzvzxvxzvxzvczx\ncvxvsdsfbxcvbxcxcvzv\ncxzvzxvxzvxzvczxcvxvsdsfbxcvbxcxcvzvcxzv\nzxvxzvxzvczxcvxvsdsfbxcvbxcxcvzv\ncxzvzxvxzvxzvczxcvxvsdsfbxcvbxcxcvzvcx\nzvzxvxzvxzvczxcvxv",
				                           new string[]{"OK","OK2"},new MonoBehaviour[]{this,this},new string[]{"Test","Test2"});
			}
			if(Input.GetKeyUp(KeyCode.I))
			{
				MA.CurPrompt = new APrompt(PromptStyle.CancelAndMethods,"NBNVN\nBDAFLKSDNS DVSD MV","sdsfbxcvbxxzvxzvczx\ncvxvsdxcvxvsdsfbxcvbxcxcvzv\ncxzvzxvxzvxzvczxcvxvsdsfbxcvbxcxcvzvcx\nzvzxvxzvxzvczxcvxv",
				                           new string[]{"OK","OK2"},new MonoBehaviour[]{this,this},new string[]{"Test","Test2"});
			}
			if(Input.GetKeyUp(KeyCode.O))
			{
				// The two-string constructor passes no style and no button arrays.
				MA.CurPrompt = new APrompt("NBNVN\nBDAFLKSDNS DVSD MV","sdsfbxcv bxxzvxcvbx cxcvzvcx\nzvzxvxzvxzvczxcvxv");
			}
		}
	}

	// The methods that the test prompts' buttons call.
	public void Test()
	{
		print("Test");
	}

	public void Test2()
	{
		print("Test2");
	}
}
