/*
 * Declares a singleton component that adds no members of its own to SolvaraMonoSingleton.
 */
using UnityEngine;

public class CoreGameManagerEditorStageLoader : SolvaraMonoSingleton<CoreGameManagerEditorStageLoader>
{
}
