// Stand-in for I2 Localization's Localize component: when enabled (or when OnLocalize is called) it puts the
// translation of Term (empty without a Term) in the static MainTranslation, runs its callback (which may
// change MainTranslation), then writes a non-empty MainTranslation into the TextMeshProUGUI or Text on its object.
using System;
using System.Reflection;
using UnityEngine;

namespace I2.Loc
{
    [Serializable]
    public class EventCallback
    {
        public MonoBehaviour Target;
        public string MethodName = string.Empty;

        public void Execute()
        {
            if (Target && !string.IsNullOrEmpty(MethodName))
                Target.GetType().GetMethod(MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Target, null);
        }
    }

    public class Localize : MonoBehaviour
    {
        public static string MainTranslation;

        public string Term = string.Empty;
        public EventCallback LocalizeCallBack = new EventCallback();

        void OnEnable()
        {
            OnLocalize();
        }

        public void OnLocalize()
        {
            MainTranslation = string.IsNullOrEmpty(Term) ? string.Empty : LocalizationManager.GetTermTranslation(Term);
            LocalizeCallBack.Execute();
            if (string.IsNullOrEmpty(MainTranslation))
                return;

            TMPro.TextMeshProUGUI textMeshPro = GetComponent<TMPro.TextMeshProUGUI>();
            UnityEngine.UI.Text text = GetComponent<UnityEngine.UI.Text>();
            if (textMeshPro)
                textMeshPro.text = MainTranslation;
            else if (text)
                text.text = MainTranslation;
        }
    }
}
