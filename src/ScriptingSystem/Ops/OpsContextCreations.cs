/*
 * Builds protobuf Operation messages that create objects, board annotations, 3D annotations and
 * chat messages, or remove objects, and submits each one through the shared OpContext's op method.
 * Creation methods allocate an id with sys.Comm.CreateNewUniqueObjectId, wrap it as an
 * object-container PropertyId, fill a V2 create message whose creator is the local user's id (or
 * an empty string when there is none), and submit it. Positioned variants then submit a second
 * transform-update op through InitPositionAt. Annotation methods return the new object's id string
 * so that scripts can remove or refer to it later.
 */
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.HoloScript.RoomScriptingSystem;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Jint;
using System;
using System.Linq;
using System.Text.Json;

namespace Velletra.HoloScript.Runtime.Op
{
    [JsBindObject]
    public partial class OpContextCreations : Jint.Native.Object.ObjectInstance
    {
        /// <summary>
        /// Operation context that receives every op built here; it is set only by the constructor.
        /// </summary>
        public OpContext opc { get; private set; }
        /// <summary>
        /// Scripting system that supplies id allocation, the local user and the live journal used
        /// by removeObject.
        /// </summary>
        public ScriptingSystem sys { get; private set; }

        /// <summary>
        /// ss must be non-null, because ss.Engine is read by the chained constructor call before
        /// this body runs.
        /// </summary>
        public OpContextCreations(OpContext opc, ScriptingSystem ss) : this(ss.Engine)
        {
            this.sys = ss;
            this.opc = opc;
        }

        [JsBindMethod]
        public PropertyId createObjectAtOrigin(string contentId)
        {
            var objId = sys.Comm.CreateNewUniqueObjectId();
            var newObjectPropertyId = PropertyDefs.ObjectContainer(objId);
            // CreatorId falls back to an empty string when LocalCommUser.Value is null; every
            // creation method below does the same.
            var objOp = new Operation()
            {
                CreateObject = new OpCreateObject() { V2 = new OpCreateObject.Types.V2() { ContentId = new ObjectType() { ContentId = contentId }, CreatorId = sys.Comm.LocalCommUser.Value?.Id ?? "", NewObjectId = objId } }
            };

            opc.op(objOp);

            return newObjectPropertyId;
        }

        [JsBindMethod]
        public PropertyId createObject(string contentId, TransformSet at = null)
        {
            var newObjectPropertyId = createObjectAtOrigin(contentId);

            InitPositionAt(at, newObjectPropertyId);

            return newObjectPropertyId;
        }

        [JsBindMethod]
        public PropertyId loadAsset(string contentId)
        {
            var objId = sys.Comm.CreateNewUniqueObjectId();
            var newObjectPropertyId = PropertyDefs.ObjectContainer(objId);
            var objOp = new Operation()
            {
                CreateObject = new OpCreateObject() { V2 = new OpCreateObject.Types.V2() { ContentId = new ObjectType() { ContentIdAsset = contentId }, CreatorId = sys.Comm.LocalCommUser.Value?.Id ?? "", NewObjectId = objId } }
            };

            opc.op(objOp);

            return newObjectPropertyId;
        }

        [JsBindMethod]
        public string buildNewObjectId()
        {
            return sys.Comm.CreateNewUniqueObjectId();
        }

        [JsBindMethod]
        public PropertyId createWhiteboard(BoardSizeData boardData = null, TransformSet at = null)
        {
            var objId = sys.Comm.CreateNewUniqueObjectId();
            var newObjectPropertyId = PropertyDefs.ObjectContainer(objId);
            var objOp = new Operation()
            {
                CreateObject = new OpCreateObject()
                {
                    V2 = new OpCreateObject.Types.V2()
                    {
                        ContentId = new ObjectType()
                        {
                            Whiteboard = boardData ?? new BoardSizeData() { AspectRatio = new Float2() { X = 16, Y = 9 }, BoardSizeScaler = 1 }
                        },
                        CreatorId = sys.Comm.LocalCommUser.Value?.Id ?? "",
                        NewObjectId = objId
                    }
                }
            };

            opc.op(objOp);

            InitPositionAt(at, newObjectPropertyId);

            return newObjectPropertyId;
        }

        [JsBindMethod]
        public PropertyId createUserboard(TransformSet at = null)
        {
            var objId = sys.Comm.CreateNewUniqueObjectId();
            var newObjectPropertyId = PropertyDefs.ObjectContainer(objId);
            var objOp = new Operation()
            {
                CreateObject = new OpCreateObject() { V2 = new OpCreateObject.Types.V2() { ContentId = new ObjectType() { UserBoard = true }, CreatorId = sys.Comm.LocalCommUser.Value?.Id ?? "", NewObjectId = objId } }
            };

            opc.op(objOp);

            InitPositionAt(at, newObjectPropertyId);

            return newObjectPropertyId;
        }

        [JsBindMethod]
        public PropertyId createStreamboard(ObjectType.Types.StreamBoardObjectType forUser = null, TransformSet at = null)
        {
            var objId = sys.Comm.CreateNewUniqueObjectId();
            var newObjectPropertyId = PropertyDefs.ObjectContainer(objId);
            var objOp = new Operation()
            {
                CreateObject = new OpCreateObject()
                {
                    V2 = new OpCreateObject.Types.V2()
                    {
                        ContentId = new ObjectType()
                        {
                            StreamBoardOwner = new ObjectType.Types.StreamBoardObjectType()
                            {
                                ConnectionId = forUser?.ConnectionId ?? "",
                                UserId = forUser?.UserId ?? ""
                            }
                        },
                        CreatorId = sys.Comm.LocalCommUser.Value?.Id ?? "",
                        NewObjectId = objId
                    }
                }
            };

            opc.op(objOp);

            InitPositionAt(at, newObjectPropertyId);

            return newObjectPropertyId;
        }

        [JsBindMethod]
        public PropertyId createStreamboardForLocalUser(TransformSet at = null)
        {
            var objId = sys.Comm.CreateNewUniqueObjectId();
            var newObjectPropertyId = PropertyDefs.ObjectContainer(objId);
            var objOp = new Operation()
            {
                CreateObject = new OpCreateObject()
                {
                    V2 = new OpCreateObject.Types.V2()
                    {
                        ContentId = new ObjectType()
                        {
                            StreamBoardOwner = new ObjectType.Types.StreamBoardObjectType()
                            {
                                ConnectionId = sys.Comm.LocalCommUser.Value?.ConnectionId ?? "",
                                UserId = sys.Comm.LocalCommUser.Value?.Id ?? ""
                            }
                        },
                        CreatorId = sys.Comm.LocalCommUser.Value?.Id ?? "",
                        NewObjectId = objId
                    }
                }
            };

            opc.op(objOp);

            InitPositionAt(at, newObjectPropertyId);

            return newObjectPropertyId;
        }

        [JsBindMethod]
        public PropertyId createCustomContentIdObject(ObjectType.Types.CustomContentId customId = null, TransformSet at = null)
        {
            var objId = sys.Comm.CreateNewUniqueObjectId();
            var newObjectPropertyId = PropertyDefs.ObjectContainer(objId);
            var objOp = new Operation()
            {
                CreateObject = new OpCreateObject()
                {
                    V2 = new OpCreateObject.Types.V2()
                    {
                        ContentId = new ObjectType()
                        {
                            CustomContentId = new ObjectType.Types.CustomContentId()
                            {
                                CustomContentId_ = customId?.CustomContentId_ ?? "",
                                CustomSourceId = customId?.CustomSourceId??""
                            }
                        },
                        CreatorId = sys.Comm.LocalCommUser.Value?.Id ?? "",
                        NewObjectId = objId
                    }
                }
            };

            opc.op(objOp);

            InitPositionAt(at, newObjectPropertyId);

            return newObjectPropertyId;
        }

        [JsBindMethod]
        public void createChatMessage(string msg, string langCode = null)
        {
            var objId = sys.Comm.CreateNewUniqueObjectId();
            var objOp = new Operation()
            {
                CreateObject = new OpCreateObject()
                {
                    V2 = new OpCreateObject.Types.V2()
                    {
                        NewObjectId = objId,
                        CreatorId = sys.Comm.LocalCommUser.Value?.Id ?? "",
                        ContentId = new ObjectType()
                        {
                            ChatMessage = new ObjectType.Types.ChatMessageObjectType()
                            {
                                CreatorId = sys.Comm.LocalCommUser.Value?.Id ?? "",
                                InitialText = msg ?? "",
                                TimeCreated = DateTimeCache.UtcNow.ToTimestamp()
                            }
                        }
                    }
                }
            };

            opc.op(objOp);
        }

        /// <summary>
        /// Sends the initial transform as a property assignment on the object's "transform"
        /// sub-property, under the well-known user-initialized assignment id and priority. Each
        /// caller submits its creation op first, so the journal receives the creation before this
        /// update.
        /// </summary>
        void InitPositionAt(TransformSet at, PropertyId newObPropId)
        {
            if (at == null) return;

            //Initial transform
            var transInit = new Operation()
            {
                UpdatePropertyValue = new OpUpdatePropertyValue()
                {
                    V1 = new OpUpdatePropertyValue.Types.V1()
                    {
                        Transform = new TransformPropertyAssignment()
                        {
                            AssignmentId = WellKnownAssignmentIds.UserInitialized,
                            SetPriority = WellKnownAssignmentIds.UserInitializedPriority,
                            SetValue = at
                        },
                        PropId = newObPropId.Push("transform").ToPb()
                    }
                }
            };

            opc.op(transInit);
        }

        [JsBindMethod]
        public void removeObject(PropertyId objectId)
        {
            // The object is found by comparing the relative path with each live creation op's
            // ObjectContextPath, and the first matching creation op is taken.
            var objectContext = objectId.ToRelative();

            //Find the object creation op
            var createOp = sys.LiveJournal.GetObjectCreationReciever().LiveOps.Values.
                FirstOrDefault(op => op.Op is Velletra.Comm.Comm.LocalTypes.OpCreateObjectLive obOp && obOp.ObjectContextPath == objectContext);

            // When no creation op matches, for example for an id that was never created or was
            // already removed, the method returns without submitting anything.
            if (createOp != null)
            {
                // The object is removed by submitting a RemoveOps that names the creation op's id,
                // not by deleting the object directly.
                var op = new Operation()
                {
                    RemoveOps = new OpRemoveOps()
                    {
                        V2 = new OpRemoveOps.Types.V2()
                        {
                            OpIds = { createOp.Id },
                            RemovalType = OpRemoveOps.Types.V2.Types.UndoRedoType.Invalid
                        }
                    }
                };
                opc.op(op);
            }
        }

        /// <summary>
        /// Creates a line segment op on a contained object
        /// Line segment is automatically given its own UniqueId for later removal
        /// </summary>
        /// <param name="pts"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        [JsBindMethod]
        public string line2d(Float2[] pts, float width, Color4F color, PropertyId onObject, BoardState boardState = null, string uniqueId = null, OpOptions opOps = null)
        {
            // A caller-supplied uniqueId, such as one from buildNewObjectId, is used unchanged; a
            // new id is allocated only when it is null.
            var objId = uniqueId ?? sys.Comm.CreateNewUniqueObjectId();
            // The line is attached to the object's "content" sub-property rather than to the
            // object container itself.
            var contentPropertyId = onObject.Push("content");

            // A null boardState becomes a BoardState with Frame 0, so the line appears in that
            // frame.
            var lineOp = new Operation()
            {
                Line2D = new OpLine2d()
                {
                    V1 = new OpLine2d.Types.V1()
                    {
                        Color = color.ToPb(),
                        ObjectId = contentPropertyId.ToObjectIdPb(),
                        Points = pts.ToPb(),
                        Width = width,
                        NewObjectId = objId,
                        VisibleWithinState = boardState ?? new BoardState() { Frame = 0 }
                    }
                }
            };

            //run it
            opc.op(lineOp, opOps);
            // Reads the id back from the message, which equals objId.
            return lineOp.Line2D.V1.NewObjectId;
        }


        [JsBindMethod]
        public string text2d(string text, Float2 pos, Color4F color, float height, PropertyId onObject, BoardState boardState = null, string languageCode = null, string uniqueId = null, OpOptions opOps = null)
        {
            var objId = uniqueId ?? sys.Comm.CreateNewUniqueObjectId();
            var contentPropertyId = onObject.Push("content");

            var textOp = new Operation()
            {
                Text2D = new OpText2d()
                {
                    V1 = new OpText2d.Types.V1()
                    {
                        Color = color.ToPb(),
                        ObjectId = contentPropertyId.ToObjectIdPb(),
                        NewObjectId = objId,
                        Text = text,
                        Point = pos.ToPb(),
                        Size = height,
                        VisibleWithinState = boardState ?? new BoardState() { Frame = 0 }
                    }
                }
            };

            // The language is set only when the code has non-whitespace text, so null, empty or
            // blank codes leave the field unset.
            if (!string.IsNullOrWhiteSpace(languageCode))
                textOp.Text2D.V1.Language = languageCode;

            //run it
            opc.op(textOp, opOps);
            return textOp.Text2D.V1.NewObjectId;
        }

        [JsBindMethod]
        public string line3d(Float3[] pts, Float3[] normals, float width, Color4F color, PropertyId annotationContext = null, string uniqueId = null, OpOptions opOps = null)
        {
            var objId = uniqueId ?? sys.Comm.CreateNewUniqueObjectId();

            var lineOp = new Operation()
            {
                Line3D = new OpLine3d()
                {
                    V1 = new OpLine3d.Types.V1()
                    {
                        Color = color.ToPb(),
                        Width = width,
                        Points = pts.ToPb(),
                        Normals = normals.ToPb(),
                        NewObjectId = objId
                    }
                }
            };

            // ObjectId is set only when an annotation context is given and is otherwise left unset
            // on the message.
            if (annotationContext != null)
                lineOp.Line3D.V1.ObjectId = annotationContext.ToObjectIdPb();

            opc.op(lineOp, opOps);
            return lineOp.Line3D.V1.NewObjectId;
        }

        [JsBindMethod]
        public string text3d(string text, Float3 pos, Float3 offset, float height, Color4F color, string languageCode = null, PropertyId annotationContext = null, string uniqueId = null, OpOptions opOps = null)
        {
            var objId = uniqueId ?? sys.Comm.CreateNewUniqueObjectId();

            // Converted once here so that the placement data below can choose between it and a
            // fallback.
            var ctx = annotationContext != null ? annotationContext.ToObjectIdPb() : null;
            // Anchor position, offset and height go into TagPlacementData rather than directly
            // onto the text message.
            var textOp = new Operation()
            {
                Text3D = new OpText3d()
                {
                    V1 = new OpText3d.Types.V1()
                    {
                        Color = color.ToPb(),
                        PlacementData = new TagPlacementData()
                        {
                            AnchorPos = pos.ToPb(),
                            Height = height,
                            TagOffset = offset.ToPb(),
                            ObjectId = ctx != null ? ctx : new ObjectId()
                        },
                        Text = text,
                        NewObjectId = objId,
                    }
                }
            };

            // Same rule as text2d: only a non-whitespace language code is written to the message.
            if (!string.IsNullOrWhiteSpace(languageCode))
                textOp.Text3D.V1.Language = languageCode;

            // opOps is passed through unchanged to op, as it is in every annotation method.
            opc.op(textOp, opOps);
            return textOp.Text3D.V1.NewObjectId;
        }
    }
}
