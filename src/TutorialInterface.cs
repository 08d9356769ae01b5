using UnityEngine;

/// <summary>
/// 인스펙터에 추가할 컴포넌트가 모두 상속받아야할 인터페이스
/// </summary>
public interface TutorialInterface
{
    /// <summary>
    /// The only member; every component added in the inspector must implement it.
    /// </summary>
    void Show();
}
