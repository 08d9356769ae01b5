/*
 * Fills one ranking row. Start spreads setup over several frames, setting name, message and
 * best-animal icon from fields assigned before it runs, then downloads the profile photo. Update
 * hides a row that has stayed beyond 2 units above or below the origin for over half a second,
 * registering it in PopupLastWeekRanking's hide set. The row owns the downloaded texture and
 * destroys it with itself.
 */
using UnityEngine;
using System.Collections;

public class LastRankItem : MonoBehaviour {

	public UITexture _rankMedal;
	public UILabel textGrade;
	public UILabel textScore;
	public UITexture textureAnimal;
	public UISprite textureMedal;
	public UILabel textMessage;
	public UILabel _name;
	public UITexture _photo;
	public bool myRank;

	[System.NonSerialized]
	public BlockType bestAnimal;
	
	private Transform _transform;
	[System.NonSerialized]
	public string _url;
	[System.NonSerialized]
	public string _userName;
	[System.NonSerialized]
	public string _userMessage;
	private Texture _photoTexture;
	
	private float hideTimer = 0f;

	IEnumerator Start () {
		yield return null;
		
		if (_userName != null && _userName.Length > 0){
			_name.text = _userName; 
			
			yield return null;
			yield return null;
		}
		
		if (_userMessage != null && _userMessage.Length > 0){
			textMessage.text = _userMessage; 
			
			yield return null;
			yield return null;
		}
		
		yield return null;
		
		// Only block types strictly between eAnimalStart and eAnimalNum have an icon
		// under AnimalIcon.
		if (bestAnimal > BlockType.eAnimalStart && bestAnimal < BlockType.eAnimalNum){
			textureAnimal.material = null;

			textureAnimal.mainTexture = Resources.Load("AnimalIcon/" + bestAnimal.ToString()) as Texture;
			textureAnimal.MakePixelPerfect();
		}
		
		yield return null;
		
		// Each step of the loader is yielded through, and its final Current is used as the photo
		// only when non-null.
		System.Collections.IEnumerator iter = DataManager.WWW_LoadImage(_url);
		while (iter.MoveNext())
		{
			yield return iter.Current;
		}
		if (iter.Current != null)
		{
			_photoTexture = iter.Current as Texture;

			_photo.material = null;
			_photo.mainTexture = (_photoTexture as Texture2D);
			_photo.color = Color.white;
		}
	}

	void Update () {
		if(this.transform.position.y > 2f)
		{
			hideTimer += Time.deltaTime;
			// Add succeeds only for an object not yet in the set, so each row is hidden and
			// registered once; a hidden row stops running Update.
			if(hideTimer > 0.5f && PopupLastWeekRanking.instance._itemHideSet.Add(this.gameObject))
			{
				this.gameObject.SetActive(false);
			}
		}
		else if(this.transform.position.y < -2f)
		{
			hideTimer += Time.deltaTime;
			if(hideTimer > 0.5f && PopupLastWeekRanking.instance._itemHideSet.Add(this.gameObject))
			{
				this.gameObject.SetActive(false);
			}
		}
		else
		{
			hideTimer = 0f;
		}
	}

	void OnDestroy(){
		if (_photoTexture != null){
			Destroy(_photoTexture);
		}
	}
}
