/*
 * Page-script stand-in for the image editor's canvas engine, written for this project.
 * It is plain work on an HTML canvas through the browser's 2D context API: it keeps each
 * editor's state (image, shapes, crop selection, finetune, filter, frame, undo history),
 * paints it, and calls back into the Blazor component through its DotNetObjectReference.
 * It loads both through import() and as a classic script: it only assigns
 * window.sfBlazor.ImageEditor and exports nothing.
 */
(function () {
    'use strict';

    const editors = new Map();

    // Finetune options: built-in default values and slider ranges.
    const FT_DEFAULT = { brightness: 0, contrast: 0, hue: 0, saturation: 0, exposure: 0, opacity: 100, blur: 0 };
    const FT_RANGE = { brightness: [-100, 100], contrast: [-100, 100], hue: [0, 100], saturation: [-100, 100], exposure: [-100, 100], opacity: [0, 100], blur: [0, 100] };
    const FILTERS = {
        default: '',
        chrome: 'contrast(1.2) saturate(1.35)',
        cold: 'sepia(0.25) hue-rotate(170deg) saturate(1.2)',
        warm: 'sepia(0.35) saturate(1.4) hue-rotate(-10deg)',
        grayscale: 'grayscale(1)',
        sepia: 'sepia(1)',
        invert: 'invert(1)'
    };
    const FRAME_DEFAULT = { type: 'None', size: 20, color: '#fff', gradientColor: '', frameLineStyle: 'Solid', inset: 20, offset: 20, borderRadius: 0, lineCount: 1 };
    const FRAME_KEYS = { size: 'size', inset: 'inset', offset: 'offset', radius: 'borderRadius', amount: 'lineCount', border: 'frameLineStyle' };

    // Shape type names used here, and their ShapeType enum names on the .NET side.
    const TYPE_NAME = { rectangle: 'Rectangle', ellipse: 'Ellipse', line: 'Line', arrow: 'Arrow', path: 'Path', text: 'Text', pen: 'FreehandDraw', image: 'Image' };
    const STROKED = ['rectangle', 'ellipse', 'line', 'arrow', 'path'];
    const WIDTHS = [2, 4, 6, 8, 10];
    const WIDTH_LABELS = ['X-Small', 'Small', 'Medium', 'Large', 'X-Large'];
    const HEADS = ['None', 'Bar', 'Arrow', 'SolidArrow', 'Circle', 'SolidCircle', 'Square', 'SolidSquare'];
    const HEAD_LABELS = ['None', 'Bar', 'Arrow', 'Arrow Solid', 'Circle', 'Circle Solid', 'Square', 'Square Solid'];
    const FONTS = { arial: 'Arial', calibri: 'Calibri', georgia: 'Georgia', roboto: 'Roboto', tahamo: 'Tahoma' };
    const FONT_SIZES = [16, 20, 24, 28, 32, 36, 40, 44, 48, 52];
    const QAT_IDS = { HorizontalFlip: 'horizontalFlip', VerticalFlip: 'verticalFlip', Clone: 'clone', Delete: 'delete', EditText: 'editText' };
    const PANELS = ['finetune', 'filter', 'frame', 'resize'];
    const CORNERS = [[-1, -1], [1, -1], [1, 1], [-1, 1]];
    const EDGES = [[0, -1], [1, 0], [0, 1], [-1, 0]];
    const TOOLBAR_ZOOM_STEP = 0.5;
    const WHEEL_ZOOM_STEP = 0.1;

    // ---------------------------------------------------------------- small helpers

    const clamp = (v, lo, hi) => Math.min(hi, Math.max(lo, v));
    const cap = (s) => s.charAt(0).toUpperCase() + s.slice(1);
    const given = (v) => v !== null && v !== undefined && v !== '';

    function newCanvas(w, h) {
        const c = document.createElement('canvas');
        c.width = Math.max(1, Math.round(w));
        c.height = Math.max(1, Math.round(h));
        return c;
    }

    let measureContext = null;
    function measureCtx() {
        return measureContext || (measureContext = document.createElement('canvas').getContext('2d'));
    }

    function roundRectPath(ctx, x, y, w, h, r) {
        r = Math.max(0, Math.min(r, w / 2, h / 2));
        ctx.moveTo(x + r, y);
        ctx.arcTo(x + w, y, x + w, y + h, r);
        ctx.arcTo(x + w, y + h, x, y + h, r);
        ctx.arcTo(x, y + h, x, y, r);
        ctx.arcTo(x, y, x + w, y, r);
        ctx.closePath();
    }

    function distToSegment(p, a, b) {
        const dx = b.x - a.x, dy = b.y - a.y, len = dx * dx + dy * dy;
        const t = len ? clamp(((p.x - a.x) * dx + (p.y - a.y) * dy) / len, 0, 1) : 0;
        return Math.hypot(p.x - (a.x + t * dx), p.y - (a.y + t * dy));
    }

    function matches(el, selector) {
        try { return el.matches(selector); } catch (e) { return false; }
    }

    // Calls a [JSInvokable] method of the component and returns what it gives back (an object
    // with `cancel` for the cancellable events), or {} when it returns nothing or fails.
    async function call(ed, method, ...args) {
        try {
            const result = await ed.dotnet.invokeMethodAsync(method, ...args);
            return result || {};
        } catch (err) {
            console.error('ImageEditor: ' + method + ' failed', err);
            return {};
        }
    }

    function readFile(file) {
        return new Promise((resolve, reject) => {
            const reader = new FileReader();
            reader.onload = () => resolve(reader.result);
            reader.onerror = reject;
            reader.readAsDataURL(file);
        });
    }

    function loadImage(src) {
        return new Promise((resolve, reject) => {
            const img = new Image();
            if (/^https?:/i.test(src) && new URL(src).origin !== location.origin) img.crossOrigin = 'anonymous';
            img.onload = () => resolve(img);
            img.onerror = reject;
            img.src = src;
        });
    }

    // A URL or data URL is used as is; a bare base64 payload becomes a data URL.
    function toSource(data) {
        const s = String(data).trim();
        if (/^(data:|blob:|https?:)/i.test(s)) return s;
        if (s.length > 64 && s.length % 4 === 0 && /^[A-Za-z0-9+/]+=*$/.test(s)) return 'data:image/png;base64,' + s;
        return s;
    }

    const fileTypeOf = (text) => (/png/i.test(text) ? 'PNG' : /jpe?g/i.test(text) ? 'JPEG' : /svg/i.test(text) ? 'SVG' : null);

    function chooseFile(onFile) {
        const input = document.createElement('input');
        input.type = 'file';
        input.accept = 'image/*';
        input.onchange = () => { if (input.files && input.files[0]) onFile(input.files[0]); };
        input.click();
    }

    // ---------------------------------------------------------------- view geometry

    // Maps image coordinates to canvas pixels: the image is fitted into the canvas, then zoomed
    // and panned.
    function view(ed) {
        if (!ed.base) return { s: 1, x: 0, y: 0, iw: 0, ih: 0 };
        const iw = ed.base.width, ih = ed.base.height, cw = ed.canvas.width, ch = ed.canvas.height;
        const s = Math.min(cw / iw, ch / ih) * 0.9 * ed.zoom;
        return { s, iw, ih, x: (cw - iw * s) / 2 + ed.panX, y: (ch - ih * s) / 2 + ed.panY };
    }

    const toImage = (v, p) => ({ x: (p.x - v.x) / v.s, y: (p.y - v.y) / v.s });
    const toScreen = (v, p) => ({ x: v.x + p.x * v.s, y: v.y + p.y * v.s });
    const toScreenRect = (v, r) => ({ x: v.x + r.x * v.s, y: v.y + r.y * v.s, w: r.w * v.s, h: r.h * v.s });

    // A width in canvas pixels expressed in image pixels at the current scale.
    const px = (ed, value) => Math.max(1, Math.round(value / view(ed).s));

    function screenPoint(ed, e) {
        const r = ed.canvas.getBoundingClientRect();
        return { x: (e.clientX - r.left) * ed.canvas.width / (r.width || 1), y: (e.clientY - r.top) * ed.canvas.height / (r.height || 1) };
    }

    // Sizes the canvas to its wrapper and repaints. A flex parent sizes the wrapper; otherwise
    // the wrapper gets the height that the toolbars and panels beside it leave.
    function fit(ed) {
        const wrapper = ed.wrapper, parent = wrapper.parentElement;
        if (!parent) return;
        if (!getComputedStyle(parent).display.includes('flex')) {
            let others = 0;
            for (const el of parent.children) {
                const cs = getComputedStyle(el);
                if (el !== wrapper && cs.display !== 'none' && cs.position !== 'absolute' && cs.position !== 'fixed') others += el.offsetHeight;
            }
            const free = parent.clientHeight - others;
            wrapper.style.height = (free < 50 ? 400 : free) + 'px';
        }
        const w = wrapper.clientWidth, h = wrapper.clientHeight;
        if (ed.canvas.width !== w || ed.canvas.height !== h) {
            ed.canvas.width = Math.max(1, w);
            ed.canvas.height = Math.max(1, h);
        }
        paint(ed);
    }

    // ---------------------------------------------------------------- shapes

    function fontOf(s) {
        return (s.italic ? 'italic ' : '') + (s.bold ? 'bold ' : '') + s.fontSize + 'px ' + s.fontFamily;
    }

    // Recomputes a text shape's unrotated box from its text and font.
    function textBox(s) {
        const ctx = measureCtx();
        ctx.font = fontOf(s);
        const lines = String(s.text).split('\n');
        s.w = Math.max(1, ...lines.map((l) => ctx.measureText(l).width));
        s.h = lines.length * s.fontSize * 1.2;
    }

    function copyShape(s) {
        return Object.assign({}, s, s.points ? { points: s.points.map((p) => ({ x: p.x, y: p.y })) } : {});
    }

    // Axis-aligned box of a shape in image coordinates (rotations are multiples of 90).
    function bounds(s) {
        if (s.points) {
            const xs = s.points.map((p) => p.x), ys = s.points.map((p) => p.y);
            const x = Math.min(...xs), y = Math.min(...ys);
            return { x, y, w: Math.max(...xs) - x, h: Math.max(...ys) - y };
        }
        if ((s.type === 'text' || s.type === 'image') && s.degree % 180) {
            const cx = s.x + s.w / 2, cy = s.y + s.h / 2;
            return { x: cx - s.h / 2, y: cy - s.w / 2, w: s.h, h: s.w };
        }
        return { x: s.x, y: s.y, w: s.w, h: s.h };
    }

    const centerOf = (b) => ({ x: b.x + b.w / 2, y: b.y + b.h / 2 });
    const rotateAbout = (c, dir) => (p) => ({ x: c.x - dir * (p.y - c.y), y: c.y + dir * (p.x - c.x) });
    const flipAbout = (c, horizontal) => (p) => (horizontal ? { x: 2 * c.x - p.x, y: p.y } : { x: p.x, y: 2 * c.y - p.y });

    // Moves a shape's geometry through the point map f. op.rot (+/-90) and op.flip ('h'|'v') tell
    // rotated boxes (text, image) how their own angle and mirroring change; op.sx/op.sy scale
    // their size and op.sw the stroke width.
    function mapShape(s, f, op) {
        op = op || {};
        if (s.points) {
            s.points = s.points.map(f);
        } else if (s.type === 'rectangle' || s.type === 'ellipse') {
            const a = f({ x: s.x, y: s.y }), b = f({ x: s.x + s.w, y: s.y + s.h });
            Object.assign(s, { x: Math.min(a.x, b.x), y: Math.min(a.y, b.y), w: Math.abs(b.x - a.x), h: Math.abs(b.y - a.y) });
        } else {
            const c = f({ x: s.x + s.w / 2, y: s.y + s.h / 2 });
            const sx = op.sx || 1, sy = op.sy || 1, swap = s.degree % 180 !== 0;
            if (s.type === 'text') {
                s.fontSize *= swap ? sx : sy;
                textBox(s);
            } else {
                s.w *= swap ? sy : sx;
                s.h *= swap ? sx : sy;
            }
            if (op.rot) s.degree = (s.degree + op.rot + 360) % 360;
            if (op.flip) {
                s.degree = (360 - s.degree) % 360;
                if (s.type === 'image') s[op.flip === 'h' ? 'flipH' : 'flipV'] = !s[op.flip === 'h' ? 'flipH' : 'flipV'];
            }
            s.x = c.x - s.w / 2;
            s.y = c.y - s.h / 2;
        }
        if (op.sw && s.strokeWidth) s.strokeWidth = Math.max(1, Math.round(s.strokeWidth * op.sw));
    }

    function newShape(ed, type, props) {
        const st = ed.style;
        const s = { id: 'shape_' + (++ed.seq), type, degree: 0, strokeColor: '', fillColor: '', strokeWidth: null };
        if (STROKED.includes(type) || type === 'pen') {
            s.strokeColor = type === 'pen' ? st.penColor : st.strokeColor;
            s.strokeWidth = px(ed, type === 'pen' ? st.penWidth : st.strokeWidth);
        }
        if (type === 'rectangle' || type === 'ellipse') s.fillColor = st.fillColor;
        if (type === 'arrow') Object.assign(s, { arrowStart: st.arrowStart, arrowEnd: st.arrowEnd });
        if (type === 'text') {
            Object.assign(s, { text: 'Enter Text', color: st.fontColor, fontFamily: st.fontFamily, bold: st.bold, italic: st.italic, fontSize: FONT_SIZES[st.fontSize - 1] / view(ed).s });
        }
        if (type === 'image') Object.assign(s, { opacity: 1, flipH: false, flipV: false });
        for (const k in props) if (given(props[k])) s[k] = props[k];
        if (s.strokeWidth) s.strokeWidth = Math.max(1, Math.round(s.strokeWidth));
        if (type === 'text') textBox(s);
        return s;
    }

    function drawHead(ctx, type, p, angle, width) {
        if (!type || type === 'None') return;
        const L = Math.max(width * 3, 8);
        ctx.save();
        ctx.translate(p.x, p.y);
        ctx.rotate(angle);
        ctx.beginPath();
        switch (type) {
            case 'Arrow': ctx.moveTo(-L, -L / 2); ctx.lineTo(0, 0); ctx.lineTo(-L, L / 2); ctx.stroke(); break;
            case 'SolidArrow': ctx.moveTo(0, 0); ctx.lineTo(-L, -L / 2); ctx.lineTo(-L, L / 2); ctx.closePath(); ctx.fill(); break;
            case 'Bar': ctx.moveTo(0, -L / 2); ctx.lineTo(0, L / 2); ctx.stroke(); break;
            case 'Circle': case 'SolidCircle': ctx.arc(0, 0, L / 3, 0, 2 * Math.PI); break;
            case 'Square': case 'SolidSquare': ctx.rect(-L / 3, -L / 3, 2 * L / 3, 2 * L / 3); break;
        }
        if (/^Solid(Circle|Square)$/.test(type)) ctx.fill();
        else if (/^(Circle|Square)$/.test(type)) ctx.stroke();
        ctx.restore();
    }

    function drawShapeOn(ctx, s) {
        ctx.save();
        ctx.lineWidth = s.strokeWidth || 1;
        ctx.strokeStyle = ctx.fillStyle = s.strokeColor || '#000';
        ctx.lineCap = ctx.lineJoin = 'round';
        const pts = s.points;
        switch (s.type) {
            case 'rectangle':
            case 'ellipse':
                ctx.beginPath();
                if (s.type === 'rectangle') ctx.rect(s.x, s.y, s.w, s.h);
                else ctx.ellipse(s.x + s.w / 2, s.y + s.h / 2, Math.abs(s.w / 2), Math.abs(s.h / 2), 0, 0, 2 * Math.PI);
                if (s.fillColor) { ctx.fillStyle = s.fillColor; ctx.fill(); }
                ctx.stroke();
                break;
            case 'line':
            case 'arrow':
            case 'path':
                ctx.beginPath();
                pts.forEach((p, i) => (i ? ctx.lineTo(p.x, p.y) : ctx.moveTo(p.x, p.y)));
                ctx.stroke();
                if (s.type === 'arrow') {
                    const a = pts[0], b = pts[1];
                    drawHead(ctx, s.arrowStart, a, Math.atan2(a.y - b.y, a.x - b.x), s.strokeWidth);
                    drawHead(ctx, s.arrowEnd, b, Math.atan2(b.y - a.y, b.x - a.x), s.strokeWidth);
                }
                break;
            case 'pen':
                // A smooth stroke through the midpoints of the sampled points.
                ctx.beginPath();
                ctx.moveTo(pts[0].x, pts[0].y);
                for (let i = 1; i < pts.length - 1; i++) {
                    ctx.quadraticCurveTo(pts[i].x, pts[i].y, (pts[i].x + pts[i + 1].x) / 2, (pts[i].y + pts[i + 1].y) / 2);
                }
                ctx.lineTo(pts[pts.length - 1].x, pts[pts.length - 1].y);
                ctx.stroke();
                break;
            case 'text':
                ctx.translate(s.x + s.w / 2, s.y + s.h / 2);
                ctx.rotate(s.degree * Math.PI / 180);
                ctx.font = fontOf(s);
                ctx.fillStyle = s.color;
                ctx.textBaseline = 'top';
                String(s.text).split('\n').forEach((line, i) => ctx.fillText(line, -s.w / 2, -s.h / 2 + (i + 0.1) * s.fontSize * 1.2));
                break;
            case 'image':
                ctx.translate(s.x + s.w / 2, s.y + s.h / 2);
                ctx.rotate(s.degree * Math.PI / 180);
                ctx.scale(s.flipH ? -1 : 1, s.flipV ? -1 : 1);
                ctx.globalAlpha = s.opacity;
                ctx.drawImage(s.img, -s.w / 2, -s.h / 2, s.w, s.h);
                break;
        }
        ctx.restore();
    }

    function hitShape(ed, p, scale) {
        const tol = (ed.touch ? 14 : 8) / scale;
        for (let i = ed.shapes.length - 1; i >= 0; i--) {
            const s = ed.shapes[i];
            if (s.points) {
                for (let j = 1; j < s.points.length; j++) {
                    if (distToSegment(p, s.points[j - 1], s.points[j]) <= tol + s.strokeWidth / 2) return s;
                }
                continue;
            }
            const b = bounds(s);
            if (p.x >= b.x - tol && p.x <= b.x + b.w + tol && p.y >= b.y - tol && p.y <= b.y + b.h + tol) return s;
        }
        return null;
    }

    // The ShapeSettings object the component reads (fields as in ShapeSettings).
    function settingsOf(s) {
        const box = !s.points, start = s.points ? s.points[0] : s;
        return {
            id: s.id, type: TYPE_NAME[s.type], startX: start.x, startY: start.y, width: box ? s.w : null, height: box ? s.h : null,
            strokeColor: s.strokeColor || '', fillColor: s.fillColor || '', strokeWidth: s.strokeWidth ? Math.round(s.strokeWidth) : null,
            radius: s.type === 'ellipse' ? s.w / 2 : null,
            length: s.type === 'line' || s.type === 'arrow' ? Math.hypot(s.points[1].x - s.points[0].x, s.points[1].y - s.points[0].y) : null,
            text: s.text || '', fontSize: s.type === 'text' ? s.fontSize : null, fontStyle: s.type === 'text' ? ['bold', 'italic'].filter((k) => s[k]) : [],
            color: s.color || '', points: s.points ? s.points.map((p) => ({ x: p.x, y: p.y })) : [], imageData: s.imageData || ''
        };
    }

    // ---------------------------------------------------------------- rendering

    function finetuneDefaults(ed) {
        const out = {};
        for (const k in FT_DEFAULT) {
            const set = ed.finetuneSettings && ed.finetuneSettings[k];
            out[k] = set && given(set.defaultValue) ? set.defaultValue : FT_DEFAULT[k];
        }
        return out;
    }

    function finetuneRange(ed, key) {
        const set = ed.finetuneSettings && ed.finetuneSettings[key];
        return set && set.min < set.max ? [set.min, set.max] : FT_RANGE[key];
    }

    // The ctx.filter string for the image: finetune values then the chosen filter. `scale` turns
    // the blur radius (in image pixels) into canvas pixels.
    function filterCss(ed, scale, filter) {
        const f = ed.finetune, parts = [];
        if (f.brightness) parts.push('brightness(' + (1 + f.brightness / 100) + ')');
        if (f.exposure) parts.push('brightness(' + Math.pow(2, f.exposure / 100) + ')');
        if (f.contrast) parts.push('contrast(' + (1 + f.contrast / 100) + ')');
        if (f.hue) parts.push('hue-rotate(' + (f.hue * 3.6) + 'deg)');
        if (f.saturation) parts.push('saturate(' + (1 + f.saturation / 100) + ')');
        if (f.blur) parts.push('blur(' + (f.blur / 100 * Math.max(ed.base.width, ed.base.height) / 100 * scale) + 'px)');
        if (FILTERS[filter]) parts.push(FILTERS[filter]);
        return parts.join(' ') || 'none';
    }

    function drawFrameOn(ctx, fr, w, h) {
        if (!fr || fr.type === 'None') return;
        const m = Math.min(w, h), unit = (v) => m * (v || 0) / 400;
        const size = Math.max(1, unit(fr.size)), inset = unit(fr.inset), offset = unit(fr.offset);
        const radius = m * (fr.borderRadius || 0) / 200;
        ctx.save();
        let style = fr.color || '#fff';
        if (fr.gradientColor) {
            style = ctx.createLinearGradient(0, 0, w, h);
            style.addColorStop(0, fr.color || '#fff');
            style.addColorStop(1, fr.gradientColor);
        }
        ctx.fillStyle = ctx.strokeStyle = style;
        // A band of thickness t whose outer edge lies d inside the image.
        const band = (d, t) => {
            ctx.beginPath();
            roundRectPath(ctx, d, d, w - 2 * d, h - 2 * d, d ? radius : 0);
            roundRectPath(ctx, d + t, d + t, w - 2 * (d + t), h - 2 * (d + t), radius);
            ctx.fill('evenodd');
        };
        const lw = Math.max(1, size / 4);
        switch (fr.type) {
            case 'Mat':
                band(0, size);
                break;
            case 'Bevel':
                band(0, size);
                ctx.lineWidth = Math.max(1, size / 6);
                ctx.strokeStyle = 'rgba(255,255,255,0.5)';
                ctx.strokeRect(ctx.lineWidth / 2, ctx.lineWidth / 2, w - ctx.lineWidth, h - ctx.lineWidth);
                ctx.strokeStyle = 'rgba(0,0,0,0.4)';
                ctx.beginPath();
                roundRectPath(ctx, size, size, w - 2 * size, h - 2 * size, radius);
                ctx.stroke();
                break;
            case 'Line':
                ctx.lineWidth = lw;
                if (fr.frameLineStyle === 'Dashed') ctx.setLineDash([lw * 3, lw * 2]);
                if (fr.frameLineStyle === 'Dotted') ctx.setLineDash([lw, lw]);
                for (let i = 0; i < (fr.lineCount || 1); i++) {
                    const d = inset + lw / 2 + i * lw * 2;
                    ctx.beginPath();
                    roundRectPath(ctx, d, d, w - 2 * d, h - 2 * d, radius);
                    ctx.stroke();
                }
                break;
            case 'Inset':
                band(offset, size);
                break;
            case 'Hook': {
                const L = m / 6;
                ctx.lineWidth = lw;
                ctx.beginPath();
                for (const [x, y, sx, sy] of [[inset, inset, 1, 1], [w - inset, inset, -1, 1], [w - inset, h - inset, -1, -1], [inset, h - inset, 1, -1]]) {
                    ctx.moveTo(x + sx * L, y);
                    ctx.lineTo(x, y);
                    ctx.lineTo(x, y + sy * L);
                }
                ctx.stroke();
                break;
            }
        }
        ctx.restore();
    }

    // Image (with finetune and filter), frame and shapes, in image coordinates; `scale` is the
    // current canvas-pixels-per-image-pixel factor.
    function drawScene(ctx, ed, scale) {
        const w = ed.base.width, h = ed.base.height;
        ctx.save();
        ctx.beginPath();
        ctx.rect(0, 0, w, h);
        ctx.clip();
        ctx.save();
        ctx.filter = filterCss(ed, scale, ed.filter);
        ctx.globalAlpha = ed.finetune.opacity / 100;
        ctx.drawImage(ed.base, 0, 0);
        ctx.restore();
        drawFrameOn(ctx, ed.frame, w, h);
        for (const s of ed.shapes) drawShapeOn(ctx, s);
        ctx.restore();
    }

    function boxHandles(b, list) {
        return list.map(([hx, hy]) => ({ x: b.x + (hx + 1) / 2 * b.w, y: b.y + (hy + 1) / 2 * b.h, hx, hy }));
    }

    function shapeHandles(s, v) {
        if (s.type === 'line' || s.type === 'arrow') return s.points.map((p, i) => Object.assign(toScreen(v, p), { index: i }));
        return boxHandles(toScreenRect(v, bounds(s)), CORNERS);
    }

    function cropRatio(type) {
        if (type === 'circle' || type === 'square') return 1;
        const m = /^(\d+):(\d+)$/.exec(type);
        return m && +m[2] ? +m[1] / +m[2] : null;
    }

    function cropHandles(ed, v) {
        return boxHandles(toScreenRect(v, ed.crop.rect), cropRatio(ed.crop.type) ? CORNERS : CORNERS.concat(EDGES));
    }

    function hitHandle(ed, handles, p) {
        const r = ed.touch ? 16 : 9;
        return handles.find((h) => Math.hypot(h.x - p.x, h.y - p.y) <= r) || null;
    }

    function drawHandle(ctx, ed, h) {
        ctx.beginPath();
        if (ed.selection.showCircle) ctx.arc(h.x, h.y, 6, 0, 2 * Math.PI);
        else ctx.rect(h.x - 5, h.y - 5, 10, 10);
        ctx.fill();
        ctx.stroke();
    }

    function paint(ed) {
        const c = ed.canvas, ctx = ed.ctx;
        c.style.cursor = ed.drawType ? 'crosshair' : 'default';
        ctx.setTransform(1, 0, 0, 1, 0, 0);
        ctx.fillStyle = ed.dark ? '#2a2a2a' : '#f3f3f3';
        ctx.fillRect(0, 0, c.width, c.height);
        if (!ed.base) return;
        const v = view(ed);
        ctx.setTransform(v.s, 0, 0, v.s, v.x, v.y);
        drawScene(ctx, ed, v.s);
        if (ed.draft) drawShapeOn(ctx, ed.draft);
        ctx.setTransform(1, 0, 0, 1, 0, 0);
        ctx.strokeStyle = ed.selection.strokeColor;
        ctx.fillStyle = ed.selection.fillColor;
        ctx.lineWidth = 1.5;
        if (ed.crop) {
            const r = toScreenRect(v, ed.crop.rect);
            ctx.save();
            ctx.beginPath();
            ctx.rect(0, 0, c.width, c.height);
            if (ed.crop.type === 'circle') ctx.ellipse(r.x + r.w / 2, r.y + r.h / 2, r.w / 2, r.h / 2, 0, 0, 2 * Math.PI);
            else ctx.rect(r.x, r.y, r.w, r.h);
            ctx.fillStyle = 'rgba(0,0,0,0.5)';
            ctx.fill('evenodd');
            ctx.restore();
            ctx.strokeRect(r.x, r.y, r.w, r.h);
            cropHandles(ed, v).forEach((h) => drawHandle(ctx, ed, h));
        }
        if (ed.selected) {
            const b = toScreenRect(v, bounds(ed.selected));
            ctx.setLineDash([4, 3]);
            ctx.strokeRect(b.x - 4, b.y - 4, b.w + 8, b.h + 8);
            ctx.setLineDash([]);
            shapeHandles(ed.selected, v).forEach((h) => drawHandle(ctx, ed, h));
            placeQuickAccess(ed, b);
        }
    }

    // The edited image at image resolution, without selection overlays.
    function exportCanvas(ed) {
        const out = newCanvas(ed.base.width, ed.base.height);
        drawScene(out.getContext('2d'), ed, 1);
        return out;
    }

    function drawFilterPreviews(ed) {
        if (!ed.base) return;
        for (const c of ed.root.querySelectorAll('.e-ie-filter-panel canvas')) {
            const item = c.closest('[data-item-id]');
            if (!item) continue;
            c.width = c.height = 100;
            const g = c.getContext('2d'), b = ed.base, k = Math.max(100 / b.width, 100 / b.height);
            g.filter = filterCss(ed, k, item.dataset.itemId);
            g.drawImage(b, (100 - b.width * k) / 2, (100 - b.height * k) / 2, b.width * k, b.height * k);
        }
    }

    // ---------------------------------------------------------------- state and history

    function snapshot(ed) {
        return {
            base: ed.base, degree: ed.degree, filter: ed.filter,
            shapes: ed.shapes.map(copyShape), finetune: Object.assign({}, ed.finetune), frame: Object.assign({}, ed.frame)
        };
    }

    function restore(ed, snap) {
        Object.assign(ed, {
            base: snap.base, degree: snap.degree, filter: snap.filter,
            shapes: snap.shapes.map(copyShape), finetune: Object.assign({}, snap.finetune), frame: Object.assign({}, snap.frame)
        });
    }

    function pushUndo(ed, snap) {
        ed.undoStack.push(snap);
        if (ed.undoStack.length > 50) ed.undoStack.shift();
        ed.redoStack = [];
        ed.dirty = true;
    }

    const record = (ed) => pushUndo(ed, snapshot(ed));

    // Applies a change, recording it for undo unless a panel collects it for ok/cancel.
    function change(ed, fn) {
        if (!ed.pending) record(ed);
        fn();
        paint(ed);
    }

    function history(ed, from, to) {
        if (!ed.allowUndoRedo || !from.length) return;
        to.push(snapshot(ed));
        restore(ed, from.pop());
        ed.pending = null;
        ed.crop = null;
        endTools(ed);
        ed.dirty = true;
        paint(ed);
    }

    function resetState(ed) {
        if (!ed.original) return;
        Object.assign(ed, {
            base: ed.original, degree: 0, lastFlip: null, filter: 'default', shapes: [], finetune: finetuneDefaults(ed),
            frame: Object.assign({}, FRAME_DEFAULT), undoStack: [], redoStack: [], crop: null, pending: null, draft: null, dirty: false,
            zoom: clamp(ed.zoomSettings.factor, ed.zoomSettings.min, ed.zoomSettings.max), panX: 0, panY: 0
        });
        endTools(ed);
        const p = ed.zoomSettings.point, v = view(ed);
        if (p && ed.zoom > 1) {
            ed.panX = (v.iw / 2 - p.x) * v.s;
            ed.panY = (v.ih / 2 - p.y) * v.s;
        }
        paint(ed);
    }

    // ---------------------------------------------------------------- toolbars and panels

    const locked = (ed) => !ed.enabled || ed.readOnly;
    const part = (ed, selector) => ed.root.querySelector(selector);

    function showPanel(ed, name) {
        for (const p of PANELS) {
            const el = part(ed, '.e-ie-' + p + '-panel');
            if (el) el.style.display = p === name ? '' : 'none';
        }
        ed.panel = name;
        if (name && name !== 'resize' && !ed.pending) ed.pending = snapshot(ed);
        fit(ed);
    }

    function markItem(ed, panel, id) {
        for (const el of ed.root.querySelectorAll('.e-ie-' + panel + '-panel .e-toolbar-item[data-item-id]')) {
            el.classList.toggle('e-selected', el.dataset.itemId === id);
        }
    }

    // Shows exactly the contextual toolbar items matching one of the selectors (all when none
    // are given; the toolbar is hidden for an empty list).
    function showContextual(ed, selectors) {
        const bar = part(ed, '.e-ie-contextual-toolbar');
        if (!bar) return;
        bar.style.display = selectors && !selectors.length ? 'none' : '';
        for (const item of bar.querySelectorAll('.e-toolbar-item')) {
            item.style.display = !selectors || selectors.some((q) => matches(item, q)) ? '' : 'none';
        }
        fit(ed);
    }

    function hideContextual(ed) {
        const bar = part(ed, '.e-ie-contextual-toolbar');
        if (bar && bar.style.display !== 'none') {
            bar.style.display = 'none';
            fit(ed);
        }
    }

    // The contextual items that belong to a shape type.
    function contextItems(type) {
        const own = {
            rectangle: ['e-shape-fill-color', 'e-shape-color', 'e-shape-size'],
            line: ['e-line-color', 'e-line-size'],
            arrow: ['e-line-color', 'e-line-size', 'e-arrow-start', 'e-arrow-end'],
            pen: ['e-pen-color', 'e-pen-size'],
            text: ['e-font-family', 'e-font-size', 'e-font-color', 'bold-btn', 'italic-btn'],
            image: ['rotateLeft-btn', 'rotateRight-btn', 'main-horizontalFlip-btn', 'main-verticalFlip-btn', 'main-image-separator', 'main-transparency-btn', 'main-separator']
        };
        own.ellipse = own.rectangle;
        own.path = own.line;
        return (type === 'image' ? [] : ['annotation', 'main-separator'])
            .concat(own[type], ['main-clone-btn', 'main-delete-btn'], type === 'text' ? ['main-editText-btn'] : [])
            .map((n) => '.e-ie-toolbar-' + n);
    }

    function hideQuickAccess(ed) {
        const qat = part(ed, '.e-ie-quick-access-toolbar');
        if (qat) qat.style.display = 'none';
    }

    // Puts the quick access toolbar above the selected shape (below it when there is no room).
    function placeQuickAccess(ed, b) {
        const qat = part(ed, '.e-ie-quick-access-toolbar');
        if (!qat || qat.style.display === 'none') return;
        Object.assign(qat.style, { position: 'absolute', zIndex: '10', width: 'max-content' });
        const origin = (qat.offsetParent || document.body).getBoundingClientRect(), canvasRect = ed.canvas.getBoundingClientRect();
        const dx = canvasRect.left - origin.left, dy = canvasRect.top - origin.top;
        let top = dy + b.y - qat.offsetHeight - 12;
        if (top < dy) top = dy + b.y + b.h + 12;
        Object.assign(qat.style, { left: Math.max(0, dx + b.x + b.w / 2 - qat.offsetWidth / 2) + 'px', top: top + 'px' });
    }

    async function openQuickAccess(ed, s) {
        const names = s.type === 'text' ? ['Clone', 'Delete', 'EditText'] : ['HorizontalFlip', 'VerticalFlip', 'Clone', 'Delete'];
        const r = await call(ed, 'QuickAccessToolbarEventAsync', { cancel: false, shape: TYPE_NAME[s.type], toolbarItems: names.map((name) => ({ name, visible: true })) });
        const qat = part(ed, '.e-ie-quick-access-toolbar');
        if (!qat || ed.selected !== s) return;
        if (r.cancel || !ed.showQuickAccess) {
            hideQuickAccess(ed);
            return;
        }
        const shown = new Set((r.toolbarItems || names.map((name) => ({ name }))).map((i) => QAT_IDS[i.name]).filter(Boolean));
        const named = Object.values(QAT_IDS);
        for (const item of qat.querySelectorAll('.e-toolbar-item')) {
            const id = item.dataset.itemId;
            let visible = true;
            if (named.includes(id)) visible = shown.has(id) && (id !== 'editText' || s.type === 'text');
            else if (item.classList.contains('e-ie-qat')) visible = [...item.classList].some((k) => k.startsWith('e-ie-qt-' + TYPE_NAME[s.type]));
            item.style.display = visible ? '' : 'none';
        }
        qat.style.display = '';
        paint(ed);
    }

    function nearestIndex(list, value) {
        let best = 0;
        list.forEach((v, i) => { if (Math.abs(v - value) < Math.abs(list[best] - value)) best = i; });
        return best;
    }

    // Tells the component the selected shape's colours and sizes so its toolbar shows them.
    function announceShape(ed, s) {
        const scale = view(ed).s;
        const stroke = s.strokeWidth ? WIDTH_LABELS[nearestIndex(WIDTHS, s.strokeWidth * scale)] : null;
        let start = null, end = null;
        if (s.type === 'arrow') {
            start = HEAD_LABELS[HEADS.indexOf(s.arrowStart)] || 'None';
            end = HEAD_LABELS[HEADS.indexOf(s.arrowEnd)] || 'None';
        } else if (s.type === 'text') {
            start = s.fontFamily;
            end = String(nearestIndex(FONT_SIZES, s.fontSize * scale) + 1);
        }
        return call(ed, 'UpdateColorValue', s.type === 'text' ? s.color : s.strokeColor, s.fillColor || '', stroke, s.type, start, end);
    }

    async function selectShape(ed, s) {
        ed.selected = s;
        showContextual(ed, contextItems(s.type));
        paint(ed);
        await openQuickAccess(ed, s);
        if (ed.selected === s) await announceShape(ed, s);
    }

    function deselect(ed) {
        ed.selected = null;
        hideQuickAccess(ed);
        if (!ed.drawType) hideContextual(ed);
    }

    // Keeps what a panel changed as one undo step.
    function commitPending(ed) {
        const before = ed.pending, now = snapshot(ed);
        ed.pending = null;
        if (before && JSON.stringify([before.finetune, before.filter, before.frame]) !== JSON.stringify([now.finetune, now.filter, now.frame])) pushUndo(ed, before);
    }

    // Stops drawing and selection, keeps pending panel changes, and hides the panels and the
    // contextual toolbar.
    function endTools(ed) {
        commitPending(ed);
        if (ed.draft && ed.draft.type === 'path') finishDraft(ed);
        ed.draft = null;
        ed.drawType = null;
        deselect(ed);
        hideContextual(ed);
        showPanel(ed, null);
    }

    function startDraw(ed, type) {
        if (!ed.base) return;
        endTools(ed);
        ed.crop = null;
        showContextual(ed, contextItems(type));
        if (type === 'image') chooseFile((file) => addImageFile(ed, file));
        else ed.drawType = type;
        paint(ed);
    }

    function resizeInputs(ed) {
        const pick = (sel) => {
            const el = part(ed, sel);
            return el && (el.matches('input') ? el : el.querySelector('input'));
        };
        return [pick('.e-ie-resize-width-input'), pick('.e-ie-resize-height-input')];
    }

    // ---------------------------------------------------------------- editing actions

    async function openImage(ed, data) {
        let name = 'Untitled', src = data;
        if (data instanceof Uint8Array || data instanceof ArrayBuffer) data = new Blob([data]);
        if (data instanceof Blob) {
            if (data.type && !data.type.startsWith('image/')) {
                await call(ed, 'UpdateDialog', false);
                return;
            }
            name = data.name || name;
            src = await readFile(data);
        } else if (typeof data === 'string') {
            src = toSource(data);
            if (!src.startsWith('data:')) name = decodeURIComponent(src.split(/[?#]/)[0].split('/').pop()) || name;
        } else {
            return;
        }
        let img;
        try {
            img = await loadImage(src);
        } catch (e) {
            await call(ed, 'UpdateDialog', false);
            return;
        }
        const c = newCanvas(img.naturalWidth || img.width || 300, img.naturalHeight || img.height || 150);
        c.getContext('2d').drawImage(img, 0, 0, c.width, c.height);
        ed.original = c;
        ed.fileName = name;
        resetState(ed);
        await call(ed, 'FileOpenEventAsync', 'FileOpened', { fileName: name, fileType: fileTypeOf(src.startsWith('data:') ? src.slice(0, 30) : name) });
    }

    // The load button: pick a file, and ask first when there are unsaved changes.
    function loadFromChooser(ed) {
        chooseFile(async (file) => {
            if (ed.dirty) {
                ed.dialogAction = () => openImage(ed, file);
                await call(ed, 'UpdateDialog', true);
            } else {
                await openImage(ed, file);
            }
        });
    }

    async function saveImage(ed, type, fileName) {
        if (!ed.base) return;
        let fileType = String(type || 'PNG').toUpperCase();
        if (!['PNG', 'JPEG', 'SVG'].includes(fileType)) fileType = fileType === 'JPG' ? 'JPEG' : 'PNG';
        let name = fileName || ed.fileName.replace(/\.[^.]*$/, '') || 'Untitled';
        const r = await call(ed, 'BeforeSaveEventAsync', 'BeforeSave', { cancel: false, fileName: name, fileType });
        if (r.cancel) return;
        name = r.fileName || name;
        fileType = String(r.fileType || fileType).toUpperCase();
        const out = exportCanvas(ed);
        let href, ext = fileType.toLowerCase();
        if (fileType === 'JPEG') {
            const flat = newCanvas(out.width, out.height), g = flat.getContext('2d');
            g.fillStyle = '#fff';
            g.fillRect(0, 0, flat.width, flat.height);
            g.drawImage(out, 0, 0);
            href = flat.toDataURL('image/jpeg', 0.92);
            ext = 'jpg';
        } else if (fileType === 'SVG') {
            const svg = '<svg xmlns="http://www.w3.org/2000/svg" xmlns:xlink="http://www.w3.org/1999/xlink" width="' + out.width + '" height="' + out.height +
                '" viewBox="0 0 ' + out.width + ' ' + out.height + '"><image width="' + out.width + '" height="' + out.height + '" xlink:href="' + out.toDataURL('image/png') + '"/></svg>';
            href = URL.createObjectURL(new Blob([svg], { type: 'image/svg+xml' }));
            setTimeout(() => URL.revokeObjectURL(href), 5000);
        } else {
            href = out.toDataURL('image/png');
        }
        const a = document.body.appendChild(document.createElement('a'));
        Object.assign(a, { href, download: name + '.' + ext });
        a.click();
        a.remove();
        ed.dirty = false;
    }

    // Replaces the image by a w x h canvas that draw(ctx) paints (ed.base is still the old
    // image then), moves the shapes along through the point map f, and drops the crop selection.
    function replaceBase(ed, w, h, draw, f, op) {
        const out = newCanvas(w, h);
        draw(out.getContext('2d'));
        ed.base = out;
        ed.shapes.forEach((s) => mapShape(s, f, op));
        ed.crop = null;
    }

    function defaultCropRect(ed, type) {
        const W = ed.base.width, H = ed.base.height, ratio = cropRatio(type);
        if (!ratio) return { x: 0, y: 0, w: W, h: H };
        const w = Math.min(W, H * ratio), h = w / ratio;
        return { x: (W - w) / 2, y: (H - h) / 2, w, h };
    }

    function startCrop(ed, type, x, y, w, h) {
        endTools(ed);
        const W = ed.base.width, H = ed.base.height, ratio = cropRatio(type), r = defaultCropRect(ed, type);
        if (given(w)) r.w = clamp(+w, 1, W);
        if (given(h)) r.h = clamp(+h, 1, H);
        if (ratio && given(w)) r.h = r.w / ratio;
        if (ratio && !given(w) && given(h)) r.w = r.h * ratio;
        r.x = given(x) ? clamp(+x, 0, W - r.w) : (W - r.w) / 2;
        r.y = given(y) ? clamp(+y, 0, H - r.h) : (H - r.h) / 2;
        ed.crop = { type, rect: r };
        paint(ed);
    }

    const selectionOf = (type, r) => ({ type: /^\d/.test(type) ? type : cap(type), startX: r.x, startY: r.y, width: r.w, height: r.h });

    async function cropImage(ed) {
        if (!ed.crop || !ed.base) return false;
        const c = ed.crop.rect, r = { x: Math.round(c.x), y: Math.round(c.y), w: Math.max(1, Math.round(c.w)), h: Math.max(1, Math.round(c.h)) };
        const res = await call(ed, 'CropEventAsync', 'OnCrop', { cancel: false, startPoint: { x: r.x, y: r.y }, endPoint: { x: r.x + r.w, y: r.y + r.h } });
        if (res.cancel || !ed.crop) return false;
        record(ed);
        const circle = ed.crop.type === 'circle';
        replaceBase(ed, r.w, r.h, (g) => {
            if (circle) {
                g.beginPath();
                g.ellipse(r.w / 2, r.h / 2, r.w / 2, r.h / 2, 0, 0, 2 * Math.PI);
                g.clip();
            }
            g.drawImage(ed.base, -r.x, -r.y);
        }, (p) => ({ x: p.x - r.x, y: p.y - r.y }));
        Object.assign(ed, { zoom: 1, panX: 0, panY: 0 });
        paint(ed);
        return true;
    }

    async function rotateImage(ed, degree) {
        degree = Number(degree);
        if (!ed.base || !Number.isFinite(degree) || degree % 90) return false;
        if (degree % 360 === 0) return true;
        const previous = ed.degree, current = ((previous + degree) % 360 + 360) % 360;
        const r = await call(ed, 'RotateEventAsync', 'OnRotate', { cancel: false, currentDegree: current, previousDegree: previous });
        if (r.cancel) return false;
        record(ed);
        // Each quarter turn is clockwise: (x, y) -> (H - y, x).
        for (let turns = ((degree / 90) % 4 + 4) % 4; turns > 0; turns--) {
            const H = ed.base.height;
            replaceBase(ed, H, ed.base.width, (g) => {
                g.translate(H, 0);
                g.rotate(Math.PI / 2);
                g.drawImage(ed.base, 0, 0);
            }, (p) => ({ x: H - p.y, y: p.x }), { rot: 90 });
        }
        ed.degree = current;
        paint(ed);
        return true;
    }

    async function flipImage(ed, direction) {
        if (!ed.base) return;
        const horizontal = String(direction).toLowerCase() === 'horizontal', dir = horizontal ? 'Horizontal' : 'Vertical';
        const r = await call(ed, 'FlipEventAsync', 'OnFlip', { cancel: false, direction: dir, previousDirection: ed.lastFlip || dir });
        if (r.cancel) return;
        record(ed);
        const W = ed.base.width, H = ed.base.height;
        replaceBase(ed, W, H, (g) => {
            g.translate(horizontal ? W : 0, horizontal ? 0 : H);
            g.scale(horizontal ? -1 : 1, horizontal ? 1 : -1);
            g.drawImage(ed.base, 0, 0);
        }, flipAbout({ x: W / 2, y: H / 2 }, horizontal), { flip: horizontal ? 'h' : 'v' });
        ed.lastFlip = dir;
        paint(ed);
    }

    async function zoomTo(ed, factor, point, trigger) {
        if (!ed.base || ed.zooming) return;
        const z = clamp(Math.round(factor * 100) / 100, ed.zoomSettings.min, ed.zoomSettings.max);
        if (z === ed.zoom) return;
        const v0 = view(ed), ip = point || toImage(v0, { x: ed.canvas.width / 2, y: ed.canvas.height / 2 });
        ed.zooming = true;
        const r = await call(ed, 'ZoomEventAsync', 'OnZoom', { cancel: false, zoomPoint: { x: ip.x, y: ip.y }, previousZoomFactor: ed.zoom, currentZoomFactor: z, zoomTrigger: trigger });
        ed.zooming = false;
        if (r.cancel) return;
        // Keep the zoom point where it is on the canvas.
        const v = view(ed), sp = toScreen(v, ip);
        Object.assign(ed, { zoom: z, panX: 0, panY: 0 });
        if (z > 1) {
            const n = view(ed);
            ed.panX = sp.x - n.x - ip.x * n.s;
            ed.panY = sp.y - n.y - ip.y * n.s;
        }
        paint(ed);
    }

    async function resizeImage(ed, width, height, aspect) {
        if (!ed.base) return false;
        const W = ed.base.width, H = ed.base.height;
        let w = given(width) ? Math.round(+width) : null, h = given(height) ? Math.round(+height) : null;
        if (aspect !== false && w && !h) h = Math.round(w * H / W);
        else if (aspect !== false && h && !w) w = Math.round(h * W / H);
        else if (aspect !== false && w && h) h = Math.round(w * H / W);
        w = w || W;
        h = h || H;
        if (!(w > 0 && h > 0)) return false;
        const r = await call(ed, 'OnImageResizingAsync', { cancel: false, previousWidth: W, previousHeight: H, width: w, height: h, isAspectRatio: aspect !== false });
        if (r.cancel) return false;
        w = Math.max(1, Math.round(r.width || w));
        h = Math.max(1, Math.round(r.height || h));
        if (w === W && h === H) return true;
        record(ed);
        const sx = w / W, sy = h / H;
        replaceBase(ed, w, h, (g) => {
            g.imageSmoothingQuality = 'high';
            g.drawImage(ed.base, 0, 0, w, h);
        }, (p) => ({ x: p.x * sx, y: p.y * sy }), { sx, sy, sw: (sx + sy) / 2 });
        paint(ed);
        return true;
    }

    function normalizeFrame(f) {
        const int = (v, d) => (given(v) && Number.isFinite(+v) ? Math.round(+v) : d);
        const type = cap(String(f.type || 'None').toLowerCase());
        return {
            type, size: int(f.size, 20), color: f.color || '#fff', gradientColor: f.gradientColor || '',
            frameLineStyle: cap(String(f.frameLineStyle || 'Solid').toLowerCase()), inset: int(f.inset, 20),
            offset: int(f.offset, type === 'Inset' ? 60 : 20), borderRadius: int(f.borderRadius, 0), lineCount: int(f.lineCount, 1)
        };
    }

    async function setFrame(ed, next) {
        next = normalizeFrame(next);
        const r = await call(ed, 'OnFrameChangingAsync', { cancel: false, previousFrameSetting: Object.assign({}, ed.frame), currentFrameSetting: next });
        if (r.cancel) return false;
        change(ed, () => { ed.frame = normalizeFrame(r.currentFrameSetting || next); });
        return true;
    }

    async function applyFilter(ed, name) {
        const key = String(name).toLowerCase();
        if (!(key in FILTERS)) return;
        const r = await call(ed, 'OnImageFilterEventAsync', { cancel: false, filter: cap(key) });
        if (r.cancel) return;
        change(ed, () => { ed.filter = key; });
        markItem(ed, 'filter', key);
    }

    function setFinetune(ed, key, value) {
        const [lo, hi] = finetuneRange(ed, key);
        change(ed, () => { ed.finetune[key] = clamp(Number(value) || 0, lo, hi); });
    }

    function addShape(ed, s, select) {
        record(ed);
        ed.shapes.push(s);
        if (select) selectShape(ed, s);
        paint(ed);
        return true;
    }

    // Adds an image shape: natural size limited to half the image, or the given size (keeping
    // the aspect ratio when asked), centred unless a position is given.
    function addImage(ed, img, data, o, select) {
        const nw = img.naturalWidth || img.width || 100, nh = img.naturalHeight || img.height || 100;
        const W = ed.base.width, H = ed.base.height;
        let w = given(o.w) ? +o.w : null, h = given(o.h) ? +o.h : null;
        if (w === null && h === null) {
            const k = Math.min(1, W / 2 / nw, H / 2 / nh);
            w = nw * k;
            h = nh * k;
        } else if (h === null || (o.aspect && w !== null)) {
            h = w * nh / nw;
        } else if (w === null) {
            w = h * nw / nh;
        }
        const s = newShape(ed, 'image', {
            img, imageData: data, w, h, degree: ((Math.round((+o.degree || 0) / 90) * 90) % 360 + 360) % 360,
            x: given(o.x) ? +o.x : (W - w) / 2, y: given(o.y) ? +o.y : (H - h) / 2
        });
        return addShape(ed, s, select);
    }

    async function addImageFile(ed, file) {
        if (!file.type.startsWith('image/')) return;
        const data = await readFile(file);
        try {
            addImage(ed, await loadImage(data), data, { aspect: true }, true);
        } catch (e) {
            await call(ed, 'UpdateDialog', false);
        }
    }

    // Clone, delete, text edits, flips, rotations and transparency of the selected shape.
    function shapeAction(ed, id) {
        const s = ed.selected;
        if (!s) return;
        const c = centerOf(bounds(s));
        switch (id) {
            case 'clone': {
                const copy = copyShape(s), d = 12 / view(ed).s;
                copy.id = 'shape_' + (++ed.seq);
                mapShape(copy, (p) => ({ x: p.x + d, y: p.y + d }));
                addShape(ed, copy, true);
                return;
            }
            case 'delete':
                record(ed);
                ed.shapes = ed.shapes.filter((x) => x !== s);
                deselect(ed);
                hideContextual(ed);
                break;
            case 'editText':
                if (s.type === 'text') {
                    const text = window.prompt('Text', s.text);
                    if (text !== null && text !== s.text) change(ed, () => { s.text = text; textBox(s); });
                }
                break;
            case 'bold':
            case 'italic':
                if (s.type === 'text') change(ed, () => { s[id] = !s[id]; textBox(s); });
                break;
            case 'horizontalFlip':
            case 'verticalFlip':
                change(ed, () => mapShape(s, flipAbout(c, id === 'horizontalFlip'), { flip: id === 'horizontalFlip' ? 'h' : 'v' }));
                break;
            case 'rotateLeft':
            case 'rotateRight': {
                const dir = id === 'rotateRight' ? 1 : -1;
                change(ed, () => mapShape(s, rotateAbout(c, dir), { rot: dir * 90 }));
                break;
            }
            case 'transparency':
                if (s.type === 'image') change(ed, () => { s.opacity = s.opacity < 1 ? 1 : 0.5; });
                break;
        }
        paint(ed);
    }

    // Sets a drawing default and, when the selected shape is of one of `types`, that shape's
    // property too.
    function setStyle(ed, key, value, types, prop, convert) {
        ed.style[key] = value;
        const s = ed.selected;
        if (s && types.includes(s.type)) {
            change(ed, () => {
                s[prop] = convert ? convert(value) : value;
                if (s.type === 'text') textBox(s);
            });
        }
    }

    // ---------------------------------------------------------------- pointer input

    function beginDraft(ed, p) {
        const t = ed.drawType;
        if (t === 'rectangle' || t === 'ellipse') ed.draft = newShape(ed, t, { x: p.x, y: p.y, w: 0, h: 0 });
        else ed.draft = newShape(ed, t, { points: t === 'pen' ? [p] : [p, Object.assign({}, p)] });
    }

    function updateDraft(ed, anchor, p) {
        const d = ed.draft;
        if (d.type === 'rectangle' || d.type === 'ellipse') {
            Object.assign(d, { x: Math.min(anchor.x, p.x), y: Math.min(anchor.y, p.y), w: Math.abs(p.x - anchor.x), h: Math.abs(p.y - anchor.y) });
        } else if (d.type === 'pen') {
            d.points.push(p);
        } else {
            d.points[d.points.length - 1] = p;
        }
    }

    function finishDraft(ed) {
        const d = ed.draft;
        ed.draft = null;
        if (!d) return;
        if (d.type === 'path') d.points = d.points.filter((p, i, a) => !i || p.x !== a[i - 1].x || p.y !== a[i - 1].y);
        const b = bounds(d);
        if (Math.max(b.w, b.h) * view(ed).s < 4) {
            paint(ed);
            return;
        }
        if (d.type === 'pen') {
            addShape(ed, d, false);
        } else {
            ed.drawType = null;
            addShape(ed, d, true);
        }
    }

    // Raises the start event of a drag once the pointer has really moved; a cancel puts things
    // back as they were.
    function startGestureEvent(ed, g) {
        let promise;
        if (g.kind === 'shapeDrag' || g.kind === 'shapeResize') {
            const action = g.kind === 'shapeDrag' ? 'OnShapeDragStart' : 'OnShapeResizeStart', prev = settingsOf(g.orig);
            promise = call(ed, 'ShapeEventAsync', action, { cancel: false, action, previousShapeSettings: prev, currentShapeSettings: prev });
        } else if (g.kind === 'cropResize') {
            const sel = selectionOf(ed.crop.type, g.start);
            promise = call(ed, 'SelectionEventAsync', 'OnSelectionResizeStart', { cancel: false, action: 'OnSelectionResizeStart', currentSelectionSettings: sel, previousSelectionSettings: sel });
        } else if (g.kind === 'pan') {
            promise = call(ed, 'PanEventAsync', 'OnPanStart', { cancel: false, startPoint: g.ip0, endPoint: g.ip0 });
        } else {
            return Promise.resolve({});
        }
        return promise.then((r) => {
            if (r.cancel) {
                g.cancelled = true;
                revertGesture(ed, g);
            }
            return r;
        });
    }

    function revertGesture(ed, g) {
        if (g.shape) Object.assign(g.shape, copyShape(g.orig));
        if (g.kind === 'cropResize' || g.kind === 'cropMove') ed.crop.rect = g.start;
        if (g.kind === 'pan') Object.assign(ed, { panX: g.pan0.x, panY: g.pan0.y });
        paint(ed);
    }

    // The box r0 with the handle (hx, hy) moved by (dx, dy); `ratio` locks the aspect ratio and
    // W, H (when given) keep it inside the image.
    function resizeBox(r0, hx, hy, dx, dy, ratio, W, H) {
        const maxX = W === undefined ? Infinity : W, maxY = H === undefined ? Infinity : H;
        const minX = W === undefined ? -Infinity : 0, minY = H === undefined ? -Infinity : 0, min = 4;
        let x1 = r0.x, y1 = r0.y, x2 = r0.x + r0.w, y2 = r0.y + r0.h;
        if (hx < 0) x1 = clamp(x1 + dx, minX, x2 - min); else if (hx > 0) x2 = clamp(x2 + dx, x1 + min, maxX);
        if (hy < 0) y1 = clamp(y1 + dy, minY, y2 - min); else if (hy > 0) y2 = clamp(y2 + dy, y1 + min, maxY);
        let w = x2 - x1, h = y2 - y1;
        if (ratio) {
            h = w / ratio;
            const room = hy < 0 ? y2 - minY : maxY - y1;
            if (h > room) {
                h = room;
                w = h * ratio;
            }
            if (hx < 0) x1 = x2 - w;
            if (hy < 0) y1 = y2 - h;
        }
        return { x: x1, y: y1, w, h };
    }

    function onPointerDown(ed, e) {
        if (!ed.base || locked(ed) || e.button > 0) return;
        const v = view(ed), sp = screenPoint(ed, e), ip = toImage(v, sp);
        try { ed.canvas.setPointerCapture(e.pointerId); } catch (err) { /* pointer already released */ }
        const g = { sp0: sp, ip0: ip, moved: false, kind: null, ready: Promise.resolve({}) };
        ed.gesture = g;
        if (ed.drawType === 'path' && ed.draft) {
            ed.draft.points.push(Object.assign({}, ip));
            g.kind = 'path';
        } else if (ed.drawType === 'text') {
            ed.drawType = null;
            addShape(ed, newShape(ed, 'text', { x: ip.x, y: ip.y }), true);
        } else if (ed.drawType) {
            beginDraft(ed, ip);
            g.kind = ed.drawType === 'path' ? 'path' : 'draw';
        } else if (ed.crop) {
            const h = hitHandle(ed, cropHandles(ed, v), sp), r = ed.crop.rect;
            g.start = Object.assign({}, r);
            if (h) Object.assign(g, { kind: 'cropResize', handle: h });
            else if (ip.x >= r.x && ip.x <= r.x + r.w && ip.y >= r.y && ip.y <= r.y + r.h) g.kind = 'cropMove';
        } else {
            const h = ed.selected && hitHandle(ed, shapeHandles(ed.selected, v), sp);
            const s = h ? ed.selected : hitShape(ed, ip, v.s);
            if (s) {
                if (s !== ed.selected) selectShape(ed, s);
                Object.assign(g, { kind: h ? 'shapeResize' : 'shapeDrag', handle: h, shape: s, orig: copyShape(s), snap: snapshot(ed) });
            } else {
                if (ed.selected) deselect(ed);
                if (ed.zoom > 1) Object.assign(g, { kind: 'pan', pan0: { x: ed.panX, y: ed.panY } });
            }
        }
        paint(ed);
    }

    function onPointerMove(ed, e) {
        const g = ed.gesture, sp = screenPoint(ed, e), v = view(ed), ip = toImage(v, sp);
        if (!g) {
            if (ed.draft && ed.draft.type === 'path') {
                updateDraft(ed, null, ip);
                paint(ed);
            }
            return;
        }
        if (g.cancelled) return;
        if (!g.moved) {
            if (Math.hypot(sp.x - g.sp0.x, sp.y - g.sp0.y) < 3) return;
            g.moved = true;
            g.ready = startGestureEvent(ed, g);
        }
        const dx = ip.x - g.ip0.x, dy = ip.y - g.ip0.y, W = ed.base.width, H = ed.base.height;
        switch (g.kind) {
            case 'draw':
            case 'path':
                updateDraft(ed, g.ip0, ip);
                break;
            case 'cropResize':
                ed.crop.rect = resizeBox(g.start, g.handle.hx, g.handle.hy, dx, dy, cropRatio(ed.crop.type), W, H);
                break;
            case 'cropMove':
                ed.crop.rect = Object.assign({}, g.start, { x: clamp(g.start.x + dx, 0, W - g.start.w), y: clamp(g.start.y + dy, 0, H - g.start.h) });
                break;
            case 'shapeDrag':
                Object.assign(g.shape, copyShape(g.orig));
                mapShape(g.shape, (p) => ({ x: p.x + dx, y: p.y + dy }));
                break;
            case 'shapeResize': {
                const s = g.shape;
                Object.assign(s, copyShape(g.orig));
                if (g.handle.index !== undefined) {
                    const p = s.points[g.handle.index];
                    s.points[g.handle.index] = { x: p.x + dx, y: p.y + dy };
                } else {
                    const from = bounds(g.orig), to = resizeBox(from, g.handle.hx, g.handle.hy, dx, dy, null);
                    const sx = from.w ? to.w / from.w : 1, sy = from.h ? to.h / from.h : 1;
                    mapShape(s, (p) => ({ x: to.x + (p.x - from.x) * sx, y: to.y + (p.y - from.y) * sy }), { sx, sy });
                }
                break;
            }
            case 'pan':
                ed.panX = g.pan0.x + sp.x - g.sp0.x;
                ed.panY = g.pan0.y + sp.y - g.sp0.y;
                break;
        }
        paint(ed);
    }

    async function onPointerUp(ed, e) {
        const g = ed.gesture;
        ed.gesture = null;
        if (!g) return;
        const ip = toImage(view(ed), screenPoint(ed, e));
        if (g.kind === 'draw') finishDraft(ed);
        if (!g.moved) {
            await call(ed, 'ClickEventAsync', 'click', { point: { x: g.ip0.x, y: g.ip0.y } });
            return;
        }
        await g.ready;
        if (g.cancelled) return;
        if (g.kind === 'cropResize') {
            const action = 'OnSelectionResizeEnd';
            await call(ed, 'SelectionEventAsync', action, { cancel: false, action, currentSelectionSettings: selectionOf(ed.crop.type, ed.crop.rect), previousSelectionSettings: selectionOf(ed.crop.type, g.start) });
        } else if (g.kind === 'pan') {
            await call(ed, 'PanEventAsync', 'OnPanEnd', { cancel: false, startPoint: g.ip0, endPoint: ip });
        } else if (g.kind === 'shapeDrag' || g.kind === 'shapeResize') {
            const args = (action) => ({ cancel: false, action, previousShapeSettings: settingsOf(g.orig), currentShapeSettings: settingsOf(g.shape) });
            const r = await call(ed, 'ShapeEventAsync', 'OnShape', args('OnShape'));
            if (r.cancel) {
                revertGesture(ed, g);
                return;
            }
            pushUndo(ed, g.snap);
            const end = g.kind === 'shapeDrag' ? 'OnShapeDragEnd' : 'OnShapeResizeEnd';
            await call(ed, 'ShapeEventAsync', end, args(end));
            await call(ed, 'ShapeEventAsync', 'ShapeChanged', args('ShapeChanged'));
            if (ed.selected === g.shape) await announceShape(ed, g.shape);
        }
    }

    function bindInput(ed) {
        const c = ed.canvas, opt = { signal: ed.abort.signal };
        c.addEventListener('pointerdown', (e) => onPointerDown(ed, e), opt);
        c.addEventListener('pointermove', (e) => onPointerMove(ed, e), opt);
        c.addEventListener('pointerup', (e) => onPointerUp(ed, e), opt);
        c.addEventListener('pointercancel', () => {
            if (ed.gesture) revertGesture(ed, ed.gesture);
            ed.gesture = null;
            if (ed.draft && ed.draft.type !== 'path') ed.draft = null;
            paint(ed);
        }, opt);
        c.addEventListener('dblclick', () => {
            if (ed.draft && ed.draft.type === 'path') {
                ed.draft.points.pop();
                finishDraft(ed);
            }
        }, opt);
        c.addEventListener('wheel', (e) => {
            if (!ed.base || !(ed.zoomSettings.trigger & 1)) return;
            e.preventDefault();
            const ip = toImage(view(ed), screenPoint(ed, e));
            zoomTo(ed, ed.zoom + (e.deltaY < 0 ? WHEEL_ZOOM_STEP : -WHEEL_ZOOM_STEP), ip, 1);
        }, { signal: ed.abort.signal, passive: false });
        // Main toolbar items that the component does not forward, and the device layout's filter
        // and transform menu items, which the component only reports to the host.
        ed.root.addEventListener('click', (e) => {
            const menuItem = e.target.closest && e.target.closest('.e-ie-bottom-toolbar li[data-menu-item]');
            if (menuItem) return toolbarClicked(ed, menuItem.dataset.menuItem);
            const item = e.target.closest && e.target.closest('.e-toolbar-item[data-item-id]');
            if (!item || !item.closest('.e-ie-main-toolbar') || !ed.enabled) return;
            const id = item.dataset.itemId;
            if (id === 'load') loadFromChooser(ed);
            else if (id === 'zoomin' || id === 'zoomout') zoomTo(ed, ed.zoom + (id === 'zoomin' ? TOOLBAR_ZOOM_STEP : -TOOLBAR_ZOOM_STEP), null, 8);
        }, opt);
        ed.observer = new ResizeObserver(() => fit(ed));
        ed.observer.observe(ed.root);
        ed.observer.observe(ed.wrapper);
    }

    // ---------------------------------------------------------------- public functions

    function initialize(dataId, element, attributes, events, dotnetRef) {
        if (editors.has(dataId)) destroy(editors.get(dataId));
        const a = attributes || {}, zs = a.zoomSettings || {}, ss = a.selectionSettings || {};
        let wrapper = element.querySelector('.e-canvas-wrapper');
        if (!wrapper) {
            wrapper = element.appendChild(document.createElement('div'));
            wrapper.className = 'e-canvas-wrapper';
        }
        wrapper.style.position = 'relative';
        wrapper.style.overflow = 'hidden';
        const canvas = wrapper.appendChild(document.createElement('canvas'));
        canvas.style.cssText = 'position:absolute;left:0;top:0;width:100%;height:100%;touch-action:none';
        const ed = {
            id: dataId, root: element, wrapper, canvas, ctx: canvas.getContext('2d'), dotnet: dotnetRef, abort: new AbortController(),
            touch: window.matchMedia('(pointer: coarse)').matches,
            // The component sends its Enabled value under the key "disabled".
            enabled: a.disabled !== false, readOnly: !!a.isReadOnly, dark: /dark/i.test(a.theme || ''),
            allowUndoRedo: a.allowUndoRedo !== false, showQuickAccess: a.showQuickAccessToolbar !== false, cssClasses: [],
            zoomSettings: { trigger: given(zs.zoomTrigger) ? zs.zoomTrigger : 8, min: zs.minZoomFactor || 1, max: zs.maxZoomFactor || 10, factor: zs.zoomFactor || 1, point: zs.zoomPoint || null },
            selection: { strokeColor: ss.strokeColor || '#2196f3', fillColor: ss.fillColor || '#ffffff', showCircle: ss.showCircle !== false },
            finetuneSettings: a.finetuneSettings || null,
            style: { strokeColor: '#ff0000', fillColor: '', strokeWidth: 2, penColor: '#ff0000', penWidth: 4, fontColor: '#ff0000', fontFamily: 'Arial', fontSize: 3, bold: false, italic: false, arrowStart: 'None', arrowEnd: 'SolidArrow' },
            base: null, original: null, fileName: 'Untitled', degree: 0, lastFlip: null, zoom: 1, panX: 0, panY: 0,
            shapes: [], seq: 0, selected: null, drawType: null, draft: null, crop: null, gesture: null,
            filter: 'default', frame: Object.assign({}, FRAME_DEFAULT), undoStack: [], redoStack: [], pending: null, panel: null,
            finetuneOption: 'brightness', dialogAction: null, dirty: false
        };
        ed.finetune = finetuneDefaults(ed);
        editors.set(dataId, ed);
        if (a.width) element.style.width = a.width;
        if (a.height) element.style.height = a.height;
        setCssClass(ed, a.cssClass);
        bindInput(ed);
        fit(ed);
        return ed.touch;
    }

    function destroy(ed) {
        ed.abort.abort();
        ed.observer.disconnect();
        ed.canvas.remove();
        hideQuickAccess(ed);
        editors.delete(ed.id);
    }

    function setCssClass(ed, value) {
        if (ed.cssClasses.length) ed.root.classList.remove(...ed.cssClasses);
        ed.cssClasses = String(value || '').split(/\s+/).filter(Boolean);
        if (ed.cssClasses.length) ed.root.classList.add(...ed.cssClasses);
    }

    function onPropertyChanged(ed, name, value) {
        switch (name) {
            case 'cssClass': setCssClass(ed, value); break;
            case 'disabled': ed.enabled = value !== false; break;
            case 'isReadOnly': ed.readOnly = !!value; break;
            case 'width': case 'height': ed.root.style[name] = value; break;
            case 'theme': ed.dark = /dark/i.test(value || ''); break;
            case 'allowUndoRedo': ed.allowUndoRedo = !!value; break;
            case 'showQuickAccessToolbar':
                ed.showQuickAccess = !!value;
                if (!value) hideQuickAccess(ed);
                break;
        }
        if (locked(ed)) endTools(ed);
        fit(ed);
    }

    // select(): a crop selection type, or an annotation tool to draw with.
    function select(ed, type, isCrop, x, y, width, height) {
        const t = String(type || '').toLowerCase();
        if (!isCrop && TYPE_NAME[t]) startDraw(ed, t);
        else if (t === 'custom' || cropRatio(t)) startCrop(ed, t, x, y, width, height);
    }

    function drawBox(ed, type, x, y, w, h, strokeWidth, strokeColor, fillColor) {
        const W = ed.base.width, H = ed.base.height;
        return addShape(ed, newShape(ed, type, {
            x: given(x) ? +x : (W - w) / 2, y: given(y) ? +y : (H - h) / 2, w, h, strokeWidth: strokeWidth || 2, strokeColor, fillColor
        }));
    }

    // drawLine and drawArrow: a segment across the middle of the image by default.
    function drawSegment(ed, type, coords, strokeWidth, strokeColor, extra) {
        const W = ed.base.width, H = ed.base.height, d = [W / 4, H / 2, W * 3 / 4, H / 2];
        const v = coords.map((n, i) => (given(n) ? +n : d[i]));
        return addShape(ed, newShape(ed, type, Object.assign({
            points: [{ x: v[0], y: v[1] }, { x: v[2], y: v[3] }], strokeWidth: strokeWidth || 2, strokeColor
        }, extra)));
    }

    function drawText(ed, x, y, text, fontFamily, fontSize, bold, italic, color) {
        const s = newShape(ed, 'text', { text, fontFamily, fontSize, bold: !!bold, italic: !!italic, color });
        s.x = given(x) ? +x : (ed.base.width - s.w) / 2;
        s.y = given(y) ? +y : (ed.base.height - s.h) / 2;
        return addShape(ed, s);
    }

    async function drawImage(ed, data, x, y, width, height, isAspectRatio, degree) {
        if (!data) return false;
        const src = toSource(data);
        try {
            return addImage(ed, await loadImage(src), src, { x, y, w: width, h: height, aspect: isAspectRatio !== false, degree }, false);
        } catch (e) {
            return false;
        }
    }

    function deleteShape(ed, id) {
        const s = ed.shapes.find((x) => x.id === id);
        if (!s) return;
        record(ed);
        ed.shapes = ed.shapes.filter((x) => x !== s);
        if (ed.selected === s) deselect(ed);
        paint(ed);
    }

    function resizePanelAspect(ed, type) {
        const [wi, hi] = resizeInputs(ed), ratio = ed.base ? ed.base.width / ed.base.height : 1;
        if (wi && hi && type === 'width' && +wi.value > 0) hi.value = Math.round(+wi.value / ratio);
        if (wi && hi && type === 'height' && +hi.value > 0) wi.value = Math.round(+hi.value * ratio);
    }

    async function toolbarClicked(ed, id, type) {
        if (locked(ed)) return;
        switch (id) {
            case 'finetune':
            case 'filter':
            case 'frame':
            case 'resize': {
                endTools(ed);
                showPanel(ed, id);
                if (id === 'finetune') ed.finetuneOption = 'brightness';
                if (id === 'filter') drawFilterPreviews(ed);
                markItem(ed, id, { finetune: 'brightness', filter: ed.filter, frame: 'frame' + ed.frame.type }[id]);
                const [wi, hi] = resizeInputs(ed);
                if (id === 'resize' && ed.base && wi && hi) {
                    wi.value = ed.base.width;
                    hi.value = ed.base.height;
                }
                break;
            }
            case 'brightness': case 'contrast': case 'hue': case 'saturation': case 'exposure': case 'opacity': case 'blur':
                if (ed.panel !== 'finetune') showPanel(ed, 'finetune');
                ed.finetuneOption = id;
                markItem(ed, 'finetune', id);
                break;
            case 'transparency':
                ed.finetuneOption = id;
                break;
            case 'default': case 'chrome': case 'cold': case 'warm': case 'grayscale': case 'sepia': case 'invert':
                if (ed.base) await applyFilter(ed, id);
                break;
            case 'frameNone': case 'frameMat': case 'frameBevel': case 'frameLine': case 'frameInset': case 'frameHook':
                if (ed.base && await setFrame(ed, { type: id.slice(5) })) markItem(ed, 'frame', id);
                break;
            case 'aspectResize':
                resizePanelAspect(ed, type);
                break;
            case 'ok': {
                if (ed.draft && ed.draft.type === 'path') finishDraft(ed);
                if (ed.crop) await cropImage(ed);
                const [wi, hi] = resizeInputs(ed);
                if (ed.panel === 'resize' && wi && hi) await resizeImage(ed, wi.value, hi.value, false);
                endTools(ed);
                break;
            }
            case 'cancel':
                ed.crop = ed.draft = null;
                if (ed.pending) restore(ed, ed.pending);
                ed.pending = null;
                endTools(ed);
                break;
            case 'reset': resetState(ed); break;
            case 'undo': history(ed, ed.undoStack, ed.redoStack); break;
            case 'redo': history(ed, ed.redoStack, ed.undoStack); break;
            // Transforms act on the image only while no shape is selected (the component sends
            // them to quickAccessToolbarClicked for the selected shape).
            case 'rotateLeft': case 'rotateRight':
                if (!ed.selected) await rotateImage(ed, id === 'rotateLeft' ? -90 : 90);
                break;
            case 'horizontalFlip': case 'verticalFlip':
                if (!ed.selected) await flipImage(ed, id === 'horizontalFlip' ? 'Horizontal' : 'Vertical');
                break;
            // The tools of the device layout's bottom toolbar.
            case 'shape': case 'pen': case 'line': case 'arrow': case 'path': case 'text': case 'image':
                startDraw(ed, id === 'shape' ? 'rectangle' : id);
                break;
        }
        paint(ed);
    }

    function contextualToolbarClicked(ed, id) {
        const s = ed.selected;
        if (locked(ed)) return;
        if (['clone', 'delete', 'editText'].includes(id) || (id === 'bold' || id === 'italic') && s && s.type === 'text') shapeAction(ed, id);
        else if (id === 'bold' || id === 'italic') ed.style[id] = !ed.style[id];
        else if (['rotateLeft', 'rotateRight', 'horizontalFlip', 'verticalFlip', 'transparency'].includes(id) && s && s.type === 'image') shapeAction(ed, id);
    }

    async function updateSliderValue(ed, label, value) {
        const key = ed.finetuneOption || String(label || '').toLowerCase();
        if (!ed.base || key !== 'transparency' && !(key in FT_DEFAULT)) return;
        const r = await call(ed, 'OnFinetuneValueChangeAsync', { cancel: false, finetune: key === 'transparency' ? 'Opacity' : cap(key), value: Number(value) });
        if (r.cancel) return;
        const s = ed.selected;
        if (key !== 'transparency') setFinetune(ed, key, value);
        else if (s && s.type === 'image') change(ed, () => { s.opacity = clamp(Number(value) / 100, 0, 1); });
    }

    function getSliderValue(ed, id) {
        const s = ed.selected;
        if (id === 'transparency') return s && s.type === 'image' ? Math.round(s.opacity * 100) : 100;
        return Math.round(ed.finetune[id] || 0);
    }

    // Public functions take the editor's dataId first: `on` looks the editor up and returns
    // `fallback` for an unknown one; `onImage` also needs a loaded image.
    const on = (f, fallback) => (dataId, ...args) => {
        const ed = editors.get(dataId);
        return ed ? f(ed, ...args) : fallback;
    };
    const onImage = (f, fallback) => on((ed, ...args) => (ed.base ? f(ed, ...args) : fallback), fallback);
    const widthOf = (id) => WIDTHS[+id - 1];

    const api = {
        initialize,
        onPropertyChanged: on(onPropertyChanged),
        destroy: on(destroy),
        open: on((ed, data) => data && openImage(ed, data)),
        getImageDataUrl: onImage((ed) => exportCanvas(ed).toDataURL('image/png'), 'data:,'),
        save: onImage(saveImage),
        select: onImage(select),
        crop: on(cropImage, false),
        clearSelection: on((ed) => { ed.crop = null; deselect(ed); paint(ed); }),
        flip: on(flipImage),
        rotate: on(rotateImage, false),
        zoom: on((ed, factor, point) => zoomTo(ed, Number(factor), point || null, 4)),
        drawEllipse: onImage((ed, x, y, rx, ry, strokeWidth, strokeColor, fillColor) => {
            rx = given(rx) ? +rx : ed.base.width / 8;
            ry = given(ry) ? +ry : rx;
            return drawBox(ed, 'ellipse', x, y, 2 * rx, 2 * ry, strokeWidth, strokeColor, fillColor);
        }, false),
        drawRectangle: onImage((ed, x, y, w, h, strokeWidth, strokeColor, fillColor) =>
            drawBox(ed, 'rectangle', x, y, given(w) ? +w : ed.base.width / 4, given(h) ? +h : ed.base.height / 4, strokeWidth, strokeColor, fillColor), false),
        drawLine: onImage((ed, x1, y1, x2, y2, strokeWidth, strokeColor) => drawSegment(ed, 'line', [x1, y1, x2, y2], strokeWidth, strokeColor, {}), false),
        drawArrow: onImage((ed, x1, y1, x2, y2, strokeWidth, strokeColor, arrowStart, arrowEnd) =>
            drawSegment(ed, 'arrow', [x1, y1, x2, y2], strokeWidth, strokeColor, { arrowStart: arrowStart || 'None', arrowEnd: arrowEnd || 'SolidArrow' }), false),
        drawPath: onImage((ed, points, strokeWidth, strokeColor) => !!points && points.length > 1 &&
            addShape(ed, newShape(ed, 'path', { points: points.map((p) => ({ x: +p.x, y: +p.y })), strokeWidth: strokeWidth || 2, strokeColor })), false),
        drawText: onImage(drawText, false),
        drawImage: onImage(drawImage, false),
        getShapeSettings: on((ed) => ed.shapes.map(settingsOf), []),
        selectShape: on((ed, id) => {
            const s = ed.shapes.find((x) => x.id === id);
            if (s) selectShape(ed, s);
            return !!s;
        }, false),
        deleteShape: on(deleteShape),
        freehandDraw: on((ed, value) => {
            if (value !== false) startDraw(ed, 'pen');
            else if (ed.drawType === 'pen') endTools(ed);
        }),
        finetuneImage: onImage((ed, option, value) => {
            const key = String(option || '').toLowerCase();
            if (key in FT_DEFAULT) setFinetune(ed, key, value);
        }),
        applyImageFilter: onImage((ed, filter) => {
            const key = String(filter || '').toLowerCase();
            if (key in FILTERS) change(ed, () => { ed.filter = key; });
        }),
        undo: on((ed) => history(ed, ed.undoStack, ed.redoStack)),
        redo: on((ed) => history(ed, ed.redoStack, ed.undoStack)),
        reset: on(resetState),
        refresh: on(fit),
        getImageDimension: on((ed) => {
            const v = view(ed);
            return { x: v.x, y: v.y, width: v.iw * v.s, height: v.ih * v.s };
        }, { x: 0, y: 0, width: 0, height: 0 }),
        imageResize: on(resizeImage, false),
        drawFrame: onImage((ed, type, color, gradientColor, size, inset, offset, borderRadius, frameLineStyle, lineCount) =>
            setFrame(ed, { type, color, gradientColor, size, inset, offset, borderRadius, frameLineStyle, lineCount }), false),
        getFrameSettings: (dataId) => Object.assign({}, editors.has(dataId) ? editors.get(dataId).frame : FRAME_DEFAULT),

        // Toolbars appearing change the room left for the canvas.
        toolbarCreated: on(fit),
        bottomToolbarCreated: on(fit),
        canvasToolbarCreated: on(fit),
        // Crop and frame need no set-up beyond initialize.
        updateCrop() { },
        updateFrame() { },
        toolbarClicked: on(toolbarClicked),
        drawShape: on((ed, shape, selectors) => {
            const type = String(shape || '').toLowerCase();
            if (locked(ed) || !TYPE_NAME[type]) return;
            startDraw(ed, type);
            if (selectors) showContextual(ed, selectors);
        }),
        // A list of selectors shows exactly those contextual items; the main toolbar's model
        // list needs nothing here.
        updateToolbar: on((ed, list) => {
            if (Array.isArray(list) && list.every((x) => typeof x === 'string')) showContextual(ed, list);
        }),
        quickAccessToolbarClicked: on((ed, id) => {
            if (!locked(ed) && ['clone', 'delete', 'editText', 'horizontalFlip', 'verticalFlip', 'rotateLeft', 'rotateRight'].includes(id)) shapeAction(ed, id);
        }),
        contextualToolbarClicked: on(contextualToolbarClicked),
        // Marks the current item of an open dropdown menu (none for a null id).
        updateShapeStroke(element, itemId) {
            if (!element) return;
            for (const li of element.querySelectorAll('li')) li.classList.toggle('e-selected', given(itemId) && li.dataset.id === String(itemId));
        },
        // Marks the "no colour" tile of a colour popup.
        selFillColor(elementId, element) {
            const popup = element || document.getElementById(elementId);
            if (!popup) return;
            for (const tile of popup.querySelectorAll('.e-tile')) tile.classList.toggle('e-selected', tile.classList.contains('e-nocolor-item'));
        },
        updateStrokeWidth: on((ed, id) => widthOf(id) && setStyle(ed, 'strokeWidth', widthOf(id), STROKED, 'strokeWidth', (v) => px(ed, v))),
        updatePenStrokeWidth: on((ed, id) => widthOf(id) && setStyle(ed, 'penWidth', widthOf(id), ['pen'], 'strokeWidth', (v) => px(ed, v))),
        updateArrow: on((ed, which, id) => {
            const key = which === 'startArrow' ? 'arrowStart' : 'arrowEnd';
            if (HEADS[+id - 1]) setStyle(ed, key, HEADS[+id - 1], ['arrow'], key);
        }),
        updateFillColor: on((ed, element, hex) => setStyle(ed, 'fillColor', hex || '', ['rectangle', 'ellipse'], 'fillColor')),
        updateStrokeColor: on((ed, selector, hex) => setStyle(ed, 'strokeColor', hex, STROKED, 'strokeColor')),
        updatePenStrokeColor: on((ed, selector, hex) => setStyle(ed, 'penColor', hex, ['pen'], 'strokeColor')),
        updateFontColor: on((ed, selector, hex) => setStyle(ed, 'fontColor', hex, ['text'], 'color')),
        updateFontFamily: on((ed, id) => setStyle(ed, 'fontFamily', FONTS[id] || id, ['text'], 'fontFamily')),
        updateFontSize: on((ed, id) => setStyle(ed, 'fontSize', clamp(parseInt(id, 10) || 3, 1, FONT_SIZES.length), ['text'], 'fontSize', (v) => FONT_SIZES[v - 1] / view(ed).s)),
        updateFrameValue: onImage((ed, type, id) => FRAME_KEYS[type] && setFrame(ed, Object.assign({}, ed.frame, { [FRAME_KEYS[type]]: id }))),
        updateFrameColor: onImage((ed, element, hex, type) => setFrame(ed, Object.assign({}, ed.frame, { [type === 'color' ? 'color' : 'gradientColor']: hex || '' }))),
        getSliderValue: on(getSliderValue, 0),
        updateSliderValue: on(updateSliderValue),
        // The confirm dialog closed: run the action that asked for it only on its OK button.
        updateDialog: on((ed, action) => {
            const pending = ed.dialogAction;
            ed.dialogAction = null;
            return action === 'dlgBtnClick' && pending ? pending() : undefined;
        })
    };

    window.sfBlazor = window.sfBlazor || {};
    window.sfBlazor.ImageEditor = api;
})();
